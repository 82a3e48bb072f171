/*
 * Shows the result of a round. Open turns off GameInput, removes every entity view and ranks the
 * main fish by score. It then shows the banner for that rank and, when DropManager hands out a
 * shard for the rank, that shard's fish model and shard progress. OK closes the window and loads
 * the Main scene, and Close frees the model shown here.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Valmevia
{
    public class SettlementWindow : TVWindow
    {
        private Text fishText;

        private Slider slider;

        private Text slideText;

        /// <summary>
        /// Banners for first, second and third place, and at index 3 one for every other result.
        /// </summary>
        private Transform[] rankTransforms = new Transform[4];

        private Transform modelPos;

        /// <summary>
        /// The fish whose shard was dropped, which need not be the player's fish. Close releases
        /// its settlement model.
        /// </summary>
        private Fish fish;

        private Transform bgTransform;


        private Image selectImage;

        private RectTransform btn;

        protected override void OnAwake()
        {
            bgTransform = transform.Find("Bg");

            fishText = transform.Find("Bg/NameBG/Name").GetComponent<Text>();
            rankTransforms[0] = transform.Find("First");
            rankTransforms[1] = transform.Find("Second");
            rankTransforms[2] = transform.Find("Third");
            rankTransforms[3] = transform.Find("Other");

            modelPos = transform.Find("FishModel");


            slider = transform.Find("Bg/Slider").GetComponent<Slider>();
            slideText = transform.Find("Bg/Text").GetComponent<Text>();
            btn = transform.Find("Btn").GetComponent<RectTransform>();
            GameObject obj = UnityEngine.Object.Instantiate(Singleton<ResourcesManager>.Instance.GetResource<GameObject>("SelectItem", "UI/UIWidget/"));

            obj.transform.SetParent(transform, false);
            selectImage = obj.GetComponent<Image>();
            selectImage.enabled = false;
        }

        private void ShowSelect()
        {
            if (selectImage != null)
            {
                selectImage.enabled = true;
                selectImage.rectTransform.position = btn.position;
                selectImage.rectTransform.sizeDelta = new Vector2(btn.sizeDelta.x + kSelectSize, btn.sizeDelta.y + kSelectSize);

            }
        }

        /// <summary>
        /// 获取排名
        /// </summary>
        /// <returns></returns>
        public int GetRank()
        {
            Fish fish = MonoSingleton<EntityManager>.Instance.GetMainEntity()as Fish;
            // With no main fish the rank is 0.
            if (fish == null)
            {
                return 0;
            }
            List<Entity> entities = MonoSingleton<EntityManager>.Instance.GetAllEntitie();


            // The negated compare sorts by descending score, in place on the returned list: scores
            // 50, 80 and 30 order as 80, 50, 30, so a main fish scoring 50 gets rank 2. Equal
            // scores keep no set order.
            entities.Sort((x, y) => -x.Score.CompareTo(y.Score));
            // The main fish is in the list, so with fewer than three entities the loop returns
            // before it passes the end.
            for (int i = 0; i < 3; i++)
            {
                if (fish.EntityID == entities[i].EntityID)
                {
                    return i + 1;
                }
            }
            // Fourth place or lower counts as 0.
            return 0;
        }

        public override void Open(params object[] args)
        {
            MonoSingleton<GameInput>.Instance.enabled = false;

            // Entity views are cleared before the settlement model is created. The win sound plays
            // whatever the rank.
            MonoSingleton<EntityManager>.Instance.RemoveAllView();

            int rank = GetRank();
            ShouFish(rank);

            ShowSelect();

            base.Open(args);

            MonoSingleton<SoundManager>.Instance.PlayAudio("win");
        }


        private void ShouFish(int rank)
        {
            ShowTitle(rank);

            // A debris id of 0 means no shard was dropped. The background, name and shard bar are
            // then hidden.
            int debrisID = MonoSingleton<DropManager>.Instance.GetEffectDebris(rank);

            ShowExp(debrisID);

            if (debrisID == 0)
            {
                bgTransform.gameObject.SetActive(false);
                fishText.enabled = false;
            }
            else
            {
                bgTransform.gameObject.SetActive(true);
                FishDebrisConfig fishDebrisConfig = ConfigPool.GetConfig<FishDebrisConfig>(debrisID);
                if (fishDebrisConfig != null)
                {
                    fish = MonoSingleton<EntityManager>.Instance.GetFish(fishDebrisConfig.FishID);
                    if (fish != null)
                    {

                        // The model is placed by projecting modelPos through the UI camera into
                        // viewport coordinates, which run from 0 to 1 across the screen.
                        fish.CreateSettlementUIView(MonoSingleton<WindowManager>.Instance.UICamera.WorldToViewportPoint(modelPos.position));

                        fishText.text = Localization.GetText(fish.config.Name);
                    }
                }
            }


        }


        private void ShowExp(int id)
        {
            if (id == 0)
            {
                slider.gameObject.SetActive(false);
                slideText.enabled = false;
            }
            else
            {
                slideText.enabled = true;
                slider.gameObject.SetActive(true);

                int num = MonoSingleton<FishDebrisManager>.Instance.GetDebrisNumToID(id);

                FishDebrisConfig config = ConfigPool.GetConfig<FishDebrisConfig>(id);

                // Counts at or over the target show a full bar: 12 of 10 shows value 1 and the
                // text 10/10.
                if (num >= config.Num)
                {
                    slider.value = 1;
                    slideText.text = config.Num + "/" + config.Num;
                    return;
                }
                // The float cast avoids integer division: 3 of 10 gives 0.3 rather than 0.
                slider.value = (float)num / config.Num;

                slideText.text = num + "/" + config.Num;
            }


        }

        private void ShowTitle(int rank)
        {
            for (int i = 0; i < rankTransforms.Length; i++)
            {
                // Rank 2 turns on only Second. Rank 0 matches no index, so all four go off and the
                // check below turns on Other.
                if (rank - 1 == i)
                {
                    rankTransforms[i].gameObject.SetActive(true);
                }
                else
                {
                    rankTransforms[i].gameObject.SetActive(false);
                }
            }

            if (rank <= 0 || rank > 3)
            {
                rankTransforms[3].gameObject.SetActive(true);
            }
        }

        private void HideRankTransForm()
        {
            // Turns off all four banners.
            for (int i = 0; i < rankTransforms.Length; i++)
            {
                rankTransforms[i].gameObject.SetActive(false);
            }
        }

        protected override void OnClickEsp()
        {
            // keyClick is cleared for the base escape handling and set again when it is cancelled.
            keyClick = false;
            base.OnClickEsp();
        }

        protected override void OnClickEspCancel()
        {
            keyClick = true;
            base.OnClickEspCancel();
        }

        protected override void Close()
        {
            // Frees the model that ShouFish created.
            if (fish != null)
            {
                fish.ReleaseSettlementUIView();
            }
            base.Close();
        }

        protected override void OnClickOK()
        {
            // The base handler runs first. Then keyClick is cleared, the window is closed and the
            // Main scene is loaded.
            base.OnClickOK();
            keyClick = false;
            Close(true);
            MonoSingleton<LevelManager>.Instance.ChangeScene(SceneId.Main.ToString(), true, true);
        }

        protected override void OnClickRight()
        {
            base.OnClickRight();
        }

        protected override void OnClickLeft()
        {
            base.OnClickLeft();
        }

        protected override void OnClickUp()
        {
            base.OnClickUp();
        }

        protected override void OnClickDown()
        {
            base.OnClickDown();
        }
    }
}
