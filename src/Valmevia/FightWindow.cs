/*
 * Runs the in-match HUD: a top-ten leaderboard, a floating score label over every entity except
 * the main fish, and a name label over the fish. It also shows the fish's score, kills and level
 * progress, plus a countdown that opens the settlement window when it reaches zero. Open
 * subscribes four events, reads the main entity and the entity list, and sets the timer from
 * GlobalConfig 1 before building labels. OnUpdate moves the labels each frame and ticks the timer.
 * A level-update event pauses the timer behind a popup; OK starts a platform purchase whose
 * callback resumes play, and cancel returns to the main scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using CaltaLia;

namespace Valmevia
{
    public class FightWindow : TVWindow
    {
        /// <summary>
        /// Sets both the rank text array sizes and how many Rank_ nodes OnAwake looks up, which are
        /// Rank_1 to Rank_10.
        /// </summary>
        public const int kRankCount = 10;
        Text[] nameTexts = new Text[kRankCount];
        Text[] scoreTexts = new Text[kRankCount];

        Text timeText;
        float lastTime;
        int timeTick;
        Text scoreText;
        Text killText;
        Fish fish;

        /// <summary>
        /// Keyed by EntityID. OnUpdate indexes this map for every non-main entity in entities, so
        /// each of those needs an entry made by OnInitPlayerPosMap.
        /// </summary>
        Dictionary<uint, Text> sTextMap = new Dictionary<uint, Text>();

        Button btn;

        UIPanelAnimat panelAnimat;
        Text lv;
        Slider sliderBar;

        /// <summary>
        /// Gates the countdown in OnUpdate. PlayerUpdateLevel clears it while its popup is open,
        /// and OnBuy sets it again.
        /// </summary>
        private bool timeStart = true;

        /// <summary>
        /// Set when the countdown hits zero. After that, OnUpdate stops repositioning labels.
        /// </summary>
        private bool isSettlement = false;
        protected override void OnAwake()
        {
            timeText = transform.Find("Time/TimeText").GetComponent<Text>();
            for (int i = 0; i < kRankCount; i++)
            {
                // The path uses a 1-based index, so i = 0 reads "Right/Bg/Rank_1/Name".
                nameTexts[i] = transform.Find("Right/Bg/Rank_"+(i+1)+"/Name").GetComponent<Text>();
                scoreTexts[i] = transform.Find("Right/Bg/Rank_"+(i+1)+"/Score").GetComponent<Text>();
            }
            animator = transform.Find("FightImg").GetComponent<Animator>();
            scoreText = transform.Find("Left/Score/ScoreText").GetComponent<Text>();
            killText = transform.Find("Left/KillNum/KillText").GetComponent<Text>();
            panelAnimat = transform.Find("Right/Bg").GetComponent<UIPanelAnimat>();
            nameText = transform.Find("Name").GetComponent<Text>(); 
            nameRectTransform = nameText.GetComponent<RectTransform>();
            // Hidden template label. OnInitPlayerPosMap clones and activates it once per entity.
            fishScoreText = transform.Find("FishScore").GetComponent<Text>();
            lv = transform.Find("Level/Text").GetComponent<Text>();
            sliderBar = transform.Find("Level/Slider").GetComponent<Slider>();
        }

        Animator animator;
        Text nameText;
        RectTransform nameRectTransform;
        Text fishScoreText;

        RectTransform fishScoRectTransform;

        public override void Open(params object[] args)
        {
            // Close removes these same four observers.
            EventDispatcher.AddObserver<string>(this, PlayerEvents.UpdateScore, UpdateRank);

            EventDispatcher.AddObserver<string>(this, PlayerEvents.PlayerScoreUpdate, PlayerScoreUpdate);
            EventDispatcher.AddObserver<string>(this, PlayerEvents.PlayerOnAttack, PlayerOnAttack);
            EventDispatcher.AddObserver<string>(this, PlayerEvents.PlayerUpdateLevel, PlayerUpdateLevel);

            // `as Fish` leaves fish null if the main entity is some other type. The methods below
            // check for null before using it.
            fish = MonoSingleton<EntityManager>.Instance.GetMainEntity() as Fish;
            entities = MonoSingleton<EntityManager>.Instance.GetAllEntitie();
            if (fish != null)
            {
                nameText.text = Localization.GetText(fish.config.Name, "");
                ViewToAnchored(nameRectTransform, fish.EntityTransform);
            }
            // Time is treated as whole seconds: GetStringFormatTime splits it by 60, and OnUpdate
            // subtracts one per second.
            GlobalConfig globalConfig = ConfigPool.GetConfig<GlobalConfig>(1);
            if (globalConfig != null)
            {
                timeTick = globalConfig.Time;
                timeText.text = GetStringFormatTime(timeTick);
            }
            // These calls need entities and fish set above. UpdateRank sorts the shared list, and
            // the other two read it.
            UpdateRank();
            OnInitPlayerPosMap();
            UpdatePlayerScore();
            base.Open(args);
        }

        protected override void Close()
        {
            EventDispatcher.RemoveObserver<string>(this, PlayerEvents.UpdateScore);

            EventDispatcher.RemoveObserver<string>(this, PlayerEvents.PlayerScoreUpdate);
            EventDispatcher.RemoveObserver<string>(this, PlayerEvents.PlayerOnAttack);
            EventDispatcher.RemoveObserver<string>(this, PlayerEvents.PlayerUpdateLevel);
            // The settlement window opened by the countdown is closed along with this HUD.
            MonoSingleton<WindowManager>.Instance.CloseWindow(WindowID.SettlementWindow, true);
            // Destroys the cloned label objects. The map entries themselves are left in place.
            ClearFishText();
            base.Close();
        }

        bool PlayerOnAttack(params object[] args)
        {
            // Plays the "FightOn" trigger on the FightImg animator.
            animator.SetTrigger("FightOn");
            return false;
        }

        bool PlayerUpdateLevel(params object[] args)
        {
            // If the opened window is not a PopUpBoxWindow, nothing below runs and the timer keeps
            // going.
            PopUpBoxWindow popUpBoxWindow = MonoSingleton<WindowManager>.Instance.OpenWindow(WindowID.PopWindow) as PopUpBoxWindow;
            if (popUpBoxWindow != null)
            {
                if (fish != null)
                {
                    fish.EnableTrigger(false);
                }
                popUpBoxWindow.ShowContent(Localization.GetText(301, ""));
                // Clearing timeStart here freezes the countdown until OnBuy sets it again.
                popUpBoxWindow.isClose = false;
                timeStart = false;
                popUpBoxWindow.onClickOK = OnClickOk;
                popUpBoxWindow.onCancel = OnClickCanel;
            }
            return false;
        }

        void ClearFishText()
        {
            foreach (Text text in sTextMap.Values)
            {
                Destroy(text.gameObject);
            }
        }

        void OnInitPlayerPosMap()
        {
            // Every entity gets one clone except the main fish. Dictionary.Add throws if two
            // entities share an EntityID.
            for (int i = 0; i < entities.Count; i++)
            {
                if (fish != null && entities[i] == fish)
                    continue;
                Text t = Instantiate(fishScoreText);
                // Passing false keeps the template's local layout under this window instead of its
                // world pose.
                t.transform.SetParent(transform, false);
                t.gameObject.SetActive(true);
                sTextMap.Add(entities[i].EntityID, t);
            }
        }

        void OnClickOk()
        {
            // Without GlobalConfig 1 there is no rebirth price, so no request is sent.
            GlobalConfig globalConfig = ConfigPool.GetConfig<GlobalConfig>(1);
            if (globalConfig == null)
            {
                return;
            }
            LitJson.JsonData jsonData = new LitJson.JsonData();
            jsonData["ShopID"] = TVPlatformPlugin.GetShopID();
            jsonData["ShopPrice"] = globalConfig.RebirthPrice;
            jsonData["ShopName"] = "复活";
            jsonData["ShopType"] = "1";//1：消耗型 , 2：永久型
            jsonData["ShopItemID"] = fish.EntityID;         
            // OnBuy is the callback. It ignores the returned JSON and resumes the match.
            PlatformPlugin.Call(1, jsonData, OnBuy);
        }

        void OnBuy(LitJson.JsonData json)
        {
            // Re-enables input, restarts the countdown, closes the popup and calls EatEnd on the
            // fish.
            MonoSingleton<GameInput>.Instance.enabled = true;
            timeStart = true;
            MonoSingleton<WindowManager>.Instance.CloseWindow(WindowID.PopWindow, true);
            if (fish != null)
            {
                fish.EatEnd();
            }
        }

        void OnClickCanel()
        {
            MonoSingleton<WindowManager>.Instance.CloseWindow(WindowID.PopWindow, true);
            // Declining the rebirth leaves the match for the main scene.
            MonoSingleton<LevelManager>.Instance.ChangeScene(SceneId.Main.ToString(), true, true);
        }
        /// <summary>
        /// 顶层绑定到底层的反射,以顶端为中心.
        /// </summary>
        void ViewToAnchored(RectTransform rt, Transform vpos)
        {
            // Places rt in canvas world space one unit above the target, with z forced to 0.
            Vector3 v = WorldToUIPoint(MonoSingleton<WindowManager>.Instance.RootCanvas, vpos.position);
            rt.position = new Vector3(v.x, v.y + 1, 0);
        }

        /// <summary>
        /// Projects through the main camera to screen space, then back through the canvas camera.
        /// This needs canvas.worldCamera to be set. The z taken from the canvas is overwritten by
        /// both callers.
        /// </summary>
        public Vector3 WorldToUIPoint(Canvas canvas, Vector3 worldGo)
        {
            //把物体的世界坐标转换为屏幕坐标  
            Vector3 mScreenPos = Camera.main.WorldToScreenPoint(worldGo);
            //把屏幕坐标转换为UGUI坐标   把Z轴和UI平级     
            Vector3 mTargetUIPos = canvas.worldCamera.ScreenToWorldPoint(mScreenPos);
            //给3d物体设置UGUI坐标  
            Vector3 targetUIPosition = new Vector3(mTargetUIPos.x, mTargetUIPos.y, canvas.GetComponent<RectTransform>().anchoredPosition3D.z);
            return targetUIPosition;
        }

        void OnClick(GameObject go)
        {
            // The panel's Played state chooses between closing and playing it. An x scale of -1
            // mirrors the toggle button to match.
            if (panelAnimat.Played)
            {
                btn.transform.localScale = new Vector3(1, 1, 1);
                panelAnimat.Close(null);
            }
            else
            {
                btn.transform.localScale = new Vector3(-1, 1, 1);
                panelAnimat.Play(null);
            }
        }

        void UpdatePlayerScore()
        {
            if (fish == null)
                return;
            // Progress is (score - current level threshold) / (next threshold - current). With
            // thresholds 100 and 300 and a score of 150, that is 50 / 200 = 0.25. With no next
            // LevelConfig (top level), the slider keeps its last value.
            scoreText.text = fish.Score.ToString();
            killText.text = fish.KillCount.ToString();
            lv.text = (fish.Level).ToString();
            LevelConfig nextLevelConfig = ConfigPool.GetConfig<LevelConfig>(fish.Level+1);
            LevelConfig levelConfig = ConfigPool.GetConfig<LevelConfig>(fish.Level);
            if (nextLevelConfig != null)
            {
                float p = (fish.Score - levelConfig.Score) * 1.0f / (nextLevelConfig.Score - levelConfig.Score);
                sliderBar.value = p;
            }
        }

        public bool PlayerScoreUpdate(params object[] args)
        {
            UpdatePlayerScore();
            // args[0] must be a boxed Vector3 world position and args[1] a boxed int. Other types
            // make these casts throw.
            Vector3 effectPos = (Vector3)args[0];
            int addScore = (int)args[1];
            if (addScore > 0)
            {
                GameObject atkNum = Instantiate(Singleton<ResourcesManager>.Instance.GetResource<GameObject>("AtkNum", "UI/UIWidget/"));
                atkNum.transform.SetParent(transform, false);
                Vector3 pos = WorldToUIPoint(MonoSingleton<WindowManager>.Instance.RootCanvas, effectPos);
                atkNum.transform.position = new Vector3(pos.x, pos.y, 0);
                Text text = atkNum.transform.GetComponentInChildren<Text>();
                text.text = addScore.ToString();
                // Toggling the object off and on restarts components that react to being enabled,
                // once the new number is set.
                text.gameObject.SetActive(false);
                text.gameObject.SetActive(true);
                // Each popup number is destroyed two seconds after it is created.
                Destroy(atkNum, 2);
            }
            return false;
        }

        List<Entity> entities;

        /// <summary>
        /// Negating CompareTo sorts the shared list by descending score. The top ten then fill the
        /// slots: Player-camp fish in gold rich text, others in white. With 4 entities, slots 0–3
        /// are filled and 4–9 are blanked.
        /// </summary>
        public bool UpdateRank(params object[] args)
        {
            //更新下排名
            entities.Sort((Entity x, Entity y) => {return -x.Score.CompareTo(y.Score);
            });
            for (int i = 0; i < kRankCount; i++)
            {
                if (i <= entities.Count-1)
                {
                    Fish fish = entities[i] as Fish;
                    if (fish.camp == Camp.Player)
                    {
                        nameTexts[i].text = "<color=#FFB800>" + entities[i].Name + "</color>";
                        scoreTexts[i].text = "<color=#FFB800>" + entities[i].Score + "</color>";
                    }
                    else
                    {
                        nameTexts[i].text = "<color=#FFFFFF>" + entities[i].Name + "</color>";
                        scoreTexts[i].text = "<color=#FFFFFF>" + entities[i].Score + "</color>";
                    }
                }
                else
                {
                    nameTexts[i].text = "";
                    scoreTexts[i].text = "";
                }
            }
            return false;
        }

        void UpdateTime(string str)
        {
            timeText.text = str;
        }

        protected override void OnClickEsp()
        {
            // Escape disables game input and sets keyClick false. The cancel handler below
            // restores both.
            MonoSingleton<GameInput>.Instance.enabled = false;
            keyClick = false;
            base.OnClickEsp();
        }

        protected override void OnClickEspCancel()
        {
            MonoSingleton<GameInput>.Instance.enabled = true;
            keyClick = true;
            base.OnClickEspCancel();
        }

        /// <summary>
        /// These overrides have empty bodies, so the directional and OK keys do nothing here and
        /// the base versions are not called.
        /// </summary>
        protected override void OnClickDown()
        {
           
        }

        protected override void OnClickLeft()
        {
          
        }

        protected override void OnClickOK()
        {
           
        }

        protected override void OnClickUp()
        {
        }
        protected override void OnClickRight()
        {

        }

        /// <summary>
        /// Formats as MM:SS with zero padding. For 125, minutes 2 become "02" and seconds 5 become
        /// ":05", giving "02:05". Minutes above 99 print all digits. A negative input gives just
        /// "00", because neither seconds branch matches.
        /// </summary>
        public string GetStringFormatTime(int timeNum)
        {
            string strRet = "";
            int nMinute = timeNum / 60;
            int nSecond = timeNum % 60;

            if (nMinute > 0)
            {
                strRet = nMinute.ToString("00");
            }
            else
            {
                strRet = "00";
            }

            if (nSecond >= 10)
            {
                strRet += ":" + nSecond;
            }
            else if (nSecond >= 0)
            {
                strRet += ":0" + nSecond;
            }

            return strRet;
        }

        public override void OnUpdate()
        {
            //当玩家移动的时候,名字和前方数值始终粘在物体的最前端
            if (!isSettlement)
            {
                if (fish != null && nameRectTransform != null)
                {
                    ViewToAnchored(nameRectTransform, fish.EntityTransform);
                }
                for (int i = 0; i < entities.Count; i++)
                {
                    if (fish == entities[i])
                        continue;
                    // The indexer throws if an entity has no label in the map.
                    Text text = sTextMap[entities[i].EntityID];
                    text.text = entities[i].Score.ToString();
                    ViewToAnchored(text.rectTransform, entities[i].EntityTransform);
                }
            }
            if (!timeStart)
                return;
            // A lastTime of 0 marks the first timed frame, which only records the start time.
            if (lastTime == 0)
            {
                lastTime = Time.time;
            }

            if (timeTick <= 0)
                return;
            // The tick fires at most once per frame, after more than a second has passed, and the
            // reference time is reset to now. At zero, the settlement window opens.
            if (Time.time > lastTime + 1.0f)
            {
                timeTick--;
                string str = GetStringFormatTime(timeTick);
                UpdateTime(str);
                lastTime = Time.time;
                if (timeTick <= 0)
                {
                    isSettlement = true;
                    MonoSingleton<WindowManager>.Instance.OpenWindow(WindowID.SettlementWindow);
                }
            }
            // The early returns above skip this call, so base.OnUpdate runs only on frames that
            // get past both of them.
            base.OnUpdate();
        }
    }

}
