/*
 * Runs a fish selection screen driven by remote keys and clicks. OnAwake finds the widgets and
 * builds uiList as three navigation rows (fish model, six effect slots, start button), plus a
 * frame that marks the focused widget. Open loads the player's fish and effect lists, listens for
 * effect unlocks, shows the fish at index and previews effect 0. Up and down move itemIndexY
 * between rows, while left and right step index through fishList on the fish row or move
 * itemIndexX along other rows. OK on a locked fish or effect sends a purchase answered in BuyOver,
 * and starting hands the shown fish, with effID, to EntityManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;

namespace Valmevia
{
    public class MainWindow : TVWindow
    {
        /// <summary>
        /// 经验条
        /// </summary>
        private Slider fishSlider;

        /// <summary>
        /// 经验条
        /// </summary>
        private Transform sliderTransform;

        /// <summary>
        /// 经验条数字
        /// </summary>
        private Text sliderText;

        /// <summary>
        /// 模型位置
        /// </summary>
        private Transform fishModelPos;

        /// <summary>
        /// 鱼的显示名字
        /// </summary>
        private Text fishName;

        /// <summary>
        /// 锁显示
        /// </summary>
        private Transform lockPanel;

        /// <summary>
        /// 解锁显示
        /// </summary>
        private Transform unLockPanel;

        /// <summary>
        /// 当前ID
        /// </summary>
        private int currID;

        /// <summary>
        /// Slot widgets for Effect_1 to Effect_6. Slot i shows fishEffects[i], and itemIndexX on
        /// the effect row indexes this array.
        /// </summary>
        private EffectItem[] effectItems = new EffectItem[6];

        private Transform effectPos;

        /// <summary>
        /// 鱼
        /// </summary>
        private Fish fish;

        /// <summary>
        /// Filled in Open. index and lastIndex are positions in this list.
        /// </summary>
        private List<Fish> fishList = new List<Fish>();

        /// <summary>
        /// Rows in navigation order: 0 fish, 1 effects, 2 start button. itemIndexY indexes this
        /// list.
        /// </summary>
        private List<SelectItem> uiList = new List<SelectItem>();

        /// <summary>
        /// The row under focus. It stays null until the first up or down key, so the OK, left and
        /// right keys do nothing before then.
        /// </summary>
        private SelectItem currItem;
        /// <summary>
        /// 当前选中图片
        /// </summary>
        private Image selectImage;


        private int index = 0;//鱼索引

        /// <summary>
        /// Starts at -1 so the first in-range SelectFish call never matches it and always shows a
        /// fish.
        /// </summary>
        private int lastIndex = -1;//记录上一次索引

        private int itemIndexX = 0;//横坐标位置

        /// <summary>
        /// -1 means no row is focused. The first down key moves it to row 0, and an up key clamps
        /// it to 0.
        /// </summary>
        private int itemIndexY = -1;//纵坐标位置

        private List<FishEffect> fishEffects;//特效

        private Image buyImage;

        private Button btnLeft;

        private Button btnRight;

        private Button btnStart;

        private GameObject fishEffectGo;

        /// <summary>
        /// Config id of the previewed effect, copied into fish.effectID when the game starts.
        /// </summary>
        private int effID;

        protected override void OnAwake()
        {
            // Each path must name an existing child of this window, since a missing one gives
            // null.
            fishModelPos = transform.Find("FishModel/ModelPos");
            lockPanel = transform.Find("FishModel/Lock");
            unLockPanel = transform.Find("FishModel/UnLock");
            fishName = transform.Find("FishModel/UnLock/Text").GetComponent<Text>();
            effectPos = transform.Find("FishModel/EffectPos");
            buyImage = transform.Find("FishModel/Image").GetComponent<Image>();
            fishSlider = transform.Find("FishModel/Exp").GetComponent<Slider>();
            sliderTransform = fishSlider.transform.Find("Fill Area");
            sliderText = fishSlider.transform.Find("Num").GetComponent<Text>();

            btnLeft = transform.Find("LeftArrow").GetComponent<Button>();
            btnRight = transform.Find("RightArrow").GetComponent<Button>();
            btnStart = transform.Find("StartGame").GetComponent<Button>();
            // Pointer clicks on the arrows and the start button reach the GameObject overloads
            // below, separate from the remote-key overrides.
            EventTriggerListener.Get(btnLeft.gameObject).onClick = OnClickLeft;
            EventTriggerListener.Get(btnRight.gameObject).onClick = OnClickRight;
            EventTriggerListener.Get(btnStart.gameObject).onClick = OnClickStart;


            RectTransform fishRect = transform.Find("FishModel").GetComponent<RectTransform>();
            SelectItem fishItem = new SelectItem();
            fishItem.itemType = ItemType.Fish;
            fishItem.transList.Add(fishRect);
            uiList.Add(fishItem);


            SelectItem effItem = new SelectItem();
            effItem.itemType = ItemType.Effect;

            // Slots are found by the names Effect_1 to Effect_6, and OnClickEffect reads the slot
            // number back from the clicked object's name, so both must keep the same pattern. All
            // slot parts start hidden until later calls turn them on.
            for (int i = 1; i <= 6; i++)
            {
                RectTransform rect = transform.Find("EffectPanel/Effect_" + i).GetComponent<RectTransform>();
                EffectItem item = new EffectItem();
                item.lockImg = rect.transform.Find("Lock").GetComponent<Image>();
                item.lockImg.enabled = false;
                item.title = rect.transform.Find("Text").GetComponent<Text>();
                item.title.enabled = false;
                item.selectImg = rect.transform.Find("xuanzhong").GetComponent<Image>();
                item.selectImg.enabled = false;
                item.buyImg = rect.transform.Find("BuyImg").GetComponent<Image>();
                item.buyImg.enabled = false;
                item.titleBg = rect.transform.Find("Image").GetComponent<Image>();
                item.titleBg.enabled = false;
                effectItems[i - 1] = item;
                EventTriggerListener.Get(rect.gameObject).onClick = OnClickEffect;
                effItem.transList.Add(rect);
            }
            uiList.Add(effItem);


            SelectItem freeBtnItem = new SelectItem();
            freeBtnItem.itemType = ItemType.BtnStart;
            RectTransform btnRect = transform.Find("StartGame").GetComponent<RectTransform>();
            freeBtnItem.transList.Add(btnRect);
            uiList.Add(freeBtnItem);

            // The shared focus frame is a prefab instance parented to this window, hidden until a
            // row gains focus.
            GameObject obj = UnityEngine.Object.Instantiate(Singleton<ResourcesManager>.Instance.GetResource<GameObject>("SelectItem", "UI/UIWidget/"));
            obj.transform.SetParent(transform, false);
            selectImage = obj.GetComponent<Image>();
            selectImage.enabled = false;
        }

        /// <summary>
        /// Click path for starting: it drops the effect preview, stores effID on the fish,
        /// registers the fish as the main entity and frees its menu model before the scene change.
        /// The scene changes even when no fish is shown. Unlike the OK key path, this path leaves
        /// keyClick as it is.
        /// </summary>
        private void OnClickStart(GameObject go)
        {
            if (fish != null)
            {
                if (fishEffectGo != null)
                {
                    GameObject.Destroy(fishEffectGo);
                }
                fish.effectID = effID;
                MonoSingleton<EntityManager>.Instance.AddMainEntity(fish);
                fish.ReleaseUIView();
            }
            GameStart();
        }

        private void OnClickEffect(GameObject go)
        {
            // A click on Effect_3 gives idx 3 and slot 2. A name without an underscore and a
            // number fails to parse.
            string[] arr = go.name.Split('_');

            int idx = int.Parse(arr[1]);

            Debuger.Log(idx);
            // Selection runs first. For a locked effect it starts a purchase, and OnShowEffectInfo
            // still shows the slot's title and buy icon.
            OnSelectEffect(idx - 1);
            OnShowEffectInfo(idx - 1);
        }

        /// <summary>
        /// 游戏开始
        /// </summary>
        private void GameStart()
        {
            MonoSingleton<LevelManager>.Instance.ChangeScene(SceneId.Fish.ToString(), true, true);
        }

        /// <summary>
        /// 解锁
        /// </summary>
        /// <param name="fish"></param>
        private void UpdateLock(Fish fish)
        {
            // A Have value of 1 counts as owned: the lock panel is swapped for the unlocked one,
            // which alone shows the name.
            if (fish.Have == 1)
            {
                lockPanel.gameObject.SetActive(false);
                unLockPanel.gameObject.SetActive(true);

                fishName.text = Localization.GetText(fish.config.Name);
            }
            else
            {
                lockPanel.gameObject.SetActive(true);
                unLockPanel.gameObject.SetActive(false);

            }
        }

        private void OnClickLeft(GameObject go)
        {
            index--;
            // Clamps at the first fish. When fish 0 is already shown, SelectFish finds the index
            // equal to lastIndex and does nothing.
            if (index <= 0)
            {
                index = 0;
            }
            SelectFish(index);
        }

        private void OnClickRight(GameObject go)
        {
            index++;
            // With three fish, index 2 becomes 3 and is clamped back to 2. An empty list gives -1,
            // which SelectFish rejects.
            if (index >= fishList.Count - 1)
            {
                index = fishList.Count - 1;
            }
            SelectFish(index);
        }

        /// <summary>
        /// 显示经验条
        /// </summary>
        private void ShowExp()
        {

        }

        /// <summary>
        /// 选择鱼
        /// </summary>
        /// <param name="idx"></param>
        private void SelectFish(int idx)
        {
            // Out-of-range positions are ignored, and so is the fish already shown, so its model
            // is not rebuilt.
            if (idx >= fishList.Count || idx < 0)
            {
                return;
            }


            if (idx == lastIndex)
            {
                return;
            }
            else
            {
                lastIndex = idx;
            }
            if (fish != null)
            {
                // The previous fish gives up its menu model before the new fish builds one in
                // ShowFish.
                fish.ReleaseUIView();
            }
            fish = fishList[idx];
            ShowFish(fish);
            UpdateLock(fish);
            ShowFishExp(fish);//显示碎片
            // Refreshes lock icons and titles for all slots. The effect list is loaded once in
            // Open, not per fish.
            ShowEffect();
        }

        private void ShowFishExp(Fish fish)
        {
            // An owned fish hides the shard bar and the buy icon. Otherwise both show, with
            // progress toward the shard count in the fish's debris config.
            if (fish.Have == 1)//已解锁
            {
                fishSlider.gameObject.SetActive(false);
                buyImage.enabled = false;
            }
            else
            {
                buyImage.enabled = true;
                int id = MonoSingleton<FishDebrisManager>.Instance.GetDebrisID((int)fish.EntityID);
                FishDebrisConfig fishDebrisConfig = ConfigPool.GetConfig<FishDebrisConfig>(id);
                if (fishDebrisConfig == null)
                {
                    Debuger.Log("fishDebrisConfig is null");
                    return;
                }
                fishSlider.gameObject.SetActive(true);

                int dbNum = MonoSingleton<FishDebrisManager>.Instance.GetDebrisNum((int)fish.EntityID);
                // With no shards the fill area is hidden rather than the slider value being reset,
                // while the text reads 0 over the target.
                if (dbNum == 0)
                {
                    sliderTransform.gameObject.SetActive(false);
                }
                else
                {
                    sliderTransform.gameObject.SetActive(true);
                    // The float factor avoids integer division: 3 shards of 10 give 0.3 and the
                    // text 3/10, where int division would give 0.
                    float per = dbNum * 1.0f / fishDebrisConfig.Num;
                    fishSlider.value = per;
                }
                sliderText.text = dbNum + "/" + fishDebrisConfig.Num;
            }
        }


        /// <summary>
        /// 显示鱼模型
        /// </summary>
        /// <param name="fish"></param>
        private void ShowFish(Fish fish)
        {
            fish.CreateUIView();
        }


        public override void Open(params object[] args)
        {
            // Both lists must be loaded before SelectFish, which reads fishEffects through
            // ShowEffect.
            fishList = MonoSingleton<EntityManager>.Instance.GetPlayerFishList();
            fishEffects = MonoSingleton<EffectManager>.Instance.GetEffects();

            //注册事件
            EventDispatcher.AddObserver<string>(this, EffectModelEvent.UnLockEffect, OnUnLockEffect);
            SelectFish(index);


            // Effect 0 is previewed first. OnSelectEffect(0) then highlights slot 0 and rebuilds
            // the preview, or, if effect 0 is locked, starts a purchase and leaves this preview
            // up. This call expects at least one effect.
            OnShowSelectEffect(0);
            OnSelectEffect(0);
            base.Open();
        }

        bool OnUnLockEffect(params object[] args)
        {
            // The effect id arrives as the first argument and must be a boxed int, or the unboxing
            // cast throws.
            int id = (int)args[0];
            UnLockEffectToID(id);
            return false;
        }

        protected override void Close()
        {
            // Pairs with the AddObserver call in Open.
            EventDispatcher.RemoveObserver<string>(this, EffectModelEvent.UnLockEffect);
            base.Close();
        }

        /// <summary>
        /// 显示特效
        /// </summary>
        private void ShowEffect()
        {
            for (int i = 0; i < fishEffects.Count; i++)
            {
                // A missing config stops the loop, so later slots keep whatever they showed
                // before.
                FishEffectConfig efConfig = ConfigPool.GetConfig<FishEffectConfig>(fishEffects[i].id);


                if (efConfig == null)
                {
                    Debuger.Log("fishEffectConfig 不存在");
                    return;
                }

                EffectItem item = effectItems[i];
                // The lock icon shows for any unLock value other than 1.
                if (fishEffects[i].unLock == 1)//如果为1已解锁
                {
                    item.lockImg.enabled = false;
                }
                else
                {
                    item.lockImg.enabled = true;
                }

                item.title.text = Localization.GetText(efConfig.Name);
            }
        }

        /// <summary>
        /// 显示选中框
        /// </summary>
        /// <param name="trans"></param>
        private void ShowSelectImage(RectTransform trans)
        {
            if (selectImage != null)
            {
                selectImage.enabled = true;
                // The frame takes the target's world position and grows kSelectSize past its size
                // on each axis: a 200x80 button with kSelectSize 20 gets a 220x100 frame.
                selectImage.rectTransform.position = trans.position;
                selectImage.rectTransform.sizeDelta = new Vector2(trans.sizeDelta.x + kSelectSize, trans.sizeDelta.y + kSelectSize);
            }
        }

        /// <summary>
        /// 显示选择特效
        /// </summary>
        /// <param name="idx"></param>
        private void OnSelectEffect(int idx)
        {
            if (idx >= effectItems.Length)
            {
                return;
            }
            FishEffect effect = fishEffects[idx];
            // A locked effect is not selected. Instead, a purchase request with shop type "2" goes
            // to the platform and BuyOver handles the reply, leaving the highlight and preview
            // unchanged.
            if (effect.unLock == 0)
            {

                FishEffectConfig config = ConfigPool.GetConfig<FishEffectConfig>(effect.id);
                if (config == null)
                {
                    return;
                }
                JsonData data = new JsonData();
                data["ShopID"] = TVPlatformPlugin.GetShopID();
                data["ShopPrice"] = config.Price;
                data["ShopName"] = Localization.GetText(config.Name);
                data["ShopType"] = "2";
                data["ShopItemID"] = effect.id;
                PlatformPlugin.Call(1, data, BuyOver);
                return;
            }
            // For an unlocked effect, only slot idx keeps its highlight, and then its preview
            // replaces the current one.
            for (int i = 0; i < effectItems.Length; i++)
            {
                EffectItem item = effectItems[i];
                if (i == idx)
                {
                    item.selectImg.enabled = true;
                }
                else
                {
                    item.selectImg.enabled = false;
                }
            }
            OnShowSelectEffect(idx);
        }

        /// <summary>
        /// 实例化特效
        /// </summary>
        private void OnShowSelectEffect(int idx)
        {
            FishEffect effect = fishEffects[idx];
            FishEffectConfig config = ConfigPool.GetConfig<FishEffectConfig>(effect.id);

            if (config != null)
            {
                // The previous preview is destroyed so previews do not pile up. If the config is
                // missing, both the preview and effID stay as they were.
                if (fishEffectGo)
                {
                    GameObject.Destroy(fishEffectGo);
                }
                effID = config.id;
                fishEffectGo = UnityEngine.Object.Instantiate(Singleton<ResourcesManager>.Instance.GetResource<GameObject>(config.UIRes, "Art/Effect/"));
                // The clone is switched off while it is reparented and on again after, so its
                // OnEnable runs again under effectPos.
                fishEffectGo.SetActive(false);
                fishEffectGo.transform.SetParent(effectPos, false);
                fishEffectGo.SetActive(true);
            }
        }

        /// <summary>
        /// 隐藏文字
        /// </summary>
        private void HideEffect()
        {
            // Runs when focus leaves the effect row. Lock icons and the selection highlight stay.
            for (int i = 0; i < effectItems.Length; i++)
            {
                EffectItem item = effectItems[i];
                item.buyImg.enabled = false;
                item.titleBg.enabled = false;
                item.title.enabled = false;

            }
        }

        private void OnShowEffectInfo(int idx)
        {
            FishEffect effect = fishEffects[idx];
            for (int i = 0; i < effectItems.Length; i++)
            {
                EffectItem item = effectItems[i];

                // Only the focused slot shows its title and background, plus the buy icon when the
                // effect is locked.
                if (idx == i)
                {
                    if (effect.unLock == 1)
                    {
                        item.buyImg.enabled = false;
                    }
                    else
                    {
                        item.buyImg.enabled = true;
                    }
                    item.title.enabled = true;
                    item.titleBg.enabled = true;

                }
                else
                {
                    item.title.enabled = false;
                    item.titleBg.enabled = false;
                    item.buyImg.enabled = false;

                }
            }
        }

        /// <summary>
        /// 解锁ID
        /// </summary>
        /// <param name="id"></param>
        private void UnLockEffectToID(int id)
        {
            for (int i = 0; i < fishEffects.Count; i++)
            {
                // Only the lock icons change here. The unLock value is not touched.
                if (fishEffects[i].id == id)//相同 
                {
                    effectItems[i].lockImg.enabled = false;
                }
            }
        }

        protected override void OnClickOK()
        {
            if (currItem == null)
            {
                return;
            }
            if (currItem.itemType == ItemType.Fish)
            {
                // A locked fish opens a purchase with shop type "1" and the fish's entity id. OK
                // on an owned fish does nothing.
                if (fish.Have == 0)//鱼未解锁
                {
                    JsonData data = new JsonData();
                    data["ShopID"] = TVPlatformPlugin.GetShopID();
                    data["ShopPrice"] = fish.config.Price;
                    data["ShopName"] = Localization.GetText(fish.config.Name);
                    data["ShopType"] = "1";
                    data["ShopItemID"] = (long)fish.EntityID;
                    PlatformPlugin.Call(1, data, BuyOver);
                    return;
                }
            }
            else if (currItem.itemType == ItemType.BtnStart)
            {

                // Same start steps as the click path, plus keyClick is cleared before the scene
                // change.
                if (fish != null)
                {
                    if (fishEffectGo != null)
                    {
                        GameObject.Destroy(fishEffectGo);
                    }
                    fish.effectID = effID;
                    MonoSingleton<EntityManager>.Instance.AddMainEntity(fish);
                    fish.ReleaseUIView();
                }

                keyClick = false;
                MonoSingleton<LevelManager>.Instance.ChangeScene(SceneId.Fish.ToString(), true, true);

            }
            else if (currItem.itemType == ItemType.Effect)
            {
                // itemIndexX is the focused slot on the effect row.
                OnSelectEffect(itemIndexX);
            }
        }

        void BuyOver(JsonData json)
        {
            // Ids come back as JSON strings and are parsed to int. Type "1" is a fish and type "2"
            // an effect, matching the requests sent above.
            if (json != null)
            {
                string type = (string)json["ShopType"];
                if (type.Equals("1"))
                {
                    //解锁鱼
                    string id = (string)json["ShopItemID"];

                    MonoSingleton<EntityManager>.Instance.UnLockFish(int.Parse(id));
                    // The screen is refreshed for the fish on show, which is the fish the purchase
                    // request was made for.
                    UpdateLock(fish);
                    ShowFishExp(fish);
                }
                else if (type.Equals("2"))
                {
                    //解锁特效
                    string id = (string)json["ShopItemID"];
                    // No slot is refreshed here.
                    MonoSingleton<EffectManager>.Instance.UnLockEffect(int.Parse(id));
                }
            }
        }

        protected override void OnClickEsp()
        {
            if (fish != null)
            {
                // The fish model is hidden and keyClick cleared before the base escape handling.
                // OnClickEspCancel sets keyClick again and shows the model.
                fish.HiddleUIView();
            }
            keyClick = false;
            base.OnClickEsp();

        }

        protected override void OnClickEspCancel()
        {
            keyClick = true;
            if (fish != null)
            {
                fish.ShowUIView();
            }
            base.OnClickEspCancel();
        }

        protected override void OnClickDown()
        {
            // Each row change resets the column to 0. From the start value -1, the first press
            // lands on row 0, the fish.
            itemIndexY++;
            itemIndexX = 0;
            if (itemIndexY >= uiList.Count - 1)
            {
                itemIndexY = uiList.Count - 1;
            }

            currItem = uiList[itemIndexY];

            //如果未解锁（开锁按钮不能被选中）。返回
            if (currItem.itemType == ItemType.BtnStart)
            {
                // When the step lands on the start button while the fish is not owned, focus steps
                // back one row before the frame or the base handler is touched.
                if (fish.Have == 0)
                {
                    itemIndexY--;
                    currItem = uiList[itemIndexY];
                    return;
                }
            }
            ShowSelectImage(currItem.transList[0]);


            // Focusing the effect row shows slot 0's info. Any other row hides all slot info.
            if (currItem.itemType == ItemType.Effect)
            {
                OnShowEffectInfo(itemIndexX);
            }
            else
            {
                HideEffect();
            }
            base.OnClickDown();
        }

        protected override void OnClickLeft()
        {
            if (currItem == null)
            {
                return;
            }
            // On the fish row, left changes the fish and skips the base handler. Elsewhere it
            // moves the column, clamped at 0.
            if (currItem.itemType == ItemType.Fish)
            {
                index--;
                if (index <= 0)
                {
                    index = 0;
                }
                SelectFish(index);
            }
            else
            {
                itemIndexX--;
                if (itemIndexX <= 0)
                {
                    itemIndexX = 0;
                }
                ShowSelectImage(currItem.transList[itemIndexX]);
                if (currItem.itemType == ItemType.Effect)
                {
                    OnShowEffectInfo(itemIndexX);
                }

                base.OnClickLeft();
            }
        }

        protected override void OnClickUp()
        {
            itemIndexY--;
            itemIndexX = 0;
            // Clamped at row 0, including from the start value -1. Unlike the down key there is no
            // owned-fish check, since moving up never reaches the start button.
            if (itemIndexY <= 0)
            {
                itemIndexY = 0;
            }
            currItem = uiList[itemIndexY];
            ShowSelectImage(currItem.transList[0]);

            if (currItem.itemType == ItemType.Effect)
            {
                OnShowEffectInfo(itemIndexX);
            }
            else
            {
                HideEffect();
            }
            base.OnClickUp();
        }

        protected override void OnClickRight()
        {
            if (currItem == null)
            {
                return;
            }

            if (currItem.itemType == ItemType.Fish)
            {
                index++;
                if (index > fishList.Count - 1)
                {
                    index = fishList.Count - 1;
                }
                SelectFish(index);
            }
            else
            {
                itemIndexX++;
                // The column stops at the row's last widget: the effect row ends at 5, and the
                // one-widget rows stay at 0.
                if (itemIndexX >= currItem.transList.Count - 1)
                {
                    itemIndexX = currItem.transList.Count - 1;
                }
                ShowSelectImage(currItem.transList[itemIndexX]);
                if (currItem.itemType == ItemType.Effect)
                {
                    OnShowEffectInfo(itemIndexX);
                }
                base.OnClickRight();
            }
        }
    }
}
