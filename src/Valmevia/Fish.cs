/*
 * Models one fish entity on top of Character: it builds the fish's scene objects, moves and
 * rotates it inside a fixed rectangle, and turns collisions into score and level changes.
 * CreateView makes a root object and puts the configured model under it. It then adds AIManager
 * for monster-camp fish, a Rigidbody, a PlayerController for animations, head and tail triggers,
 * and an optional effect. Trigger callbacks land in OnTrigger, which compares scores and levels
 * and calls UpdateScore, HighAtkLow, GoToBack or MoveToPoint. Level comes from score through the
 * LevelConfig table and selects the speed and scale entries used by UpdateView.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Valmevia
{
    public class Fish : Character
    {
        const float kSpeed = 2f;
        const float kAddSpeed = 12f;
        const string headATriggerPath = "HeadTrigger";
        const string tailATriggerPath = "TailTrigger";
        const string effPath = "skin/Bip01/GD01";
        const string attackPath = "Attack";
        GameObject fishModel;
        PlayerController controller;
        ATrigger headATrigger;
        ATrigger tailATrigger;
        int killCount;
        public int KillCount
        {
            get { return killCount; }
            set { killCount = value; }
        }
        public int Have { get; set; }
        /// <summary>
        /// Per-type settings; the Speed and Scale arrays are indexed by Level - 1.
        /// </summary>
        public FishConfig config;
        FishStat stat = FishStat.Idle;
        /// <summary>
        /// Returns the controller set by AddController, or else looks one up on the root object.
        /// </summary>
        public PlayerController Controller { get { return controller ?? (controller = entityRoot.GetComponent<PlayerController>()); } }
        float attackRange = 0.3f;
        public Camp camp = Camp.Monster;
        /// <summary>
        /// AIManager reads and writes this as the time of its last target search; zero means no
        /// search has happened yet.
        /// </summary>
        public float lastSearchTime = 0f;
        /// <summary>
        /// Last angle passed to Rotate(float); GoToBack uses it as the knock-back direction.
        /// </summary>
        float fishAngle;
        public float FishAngle { get { return fishAngle; } }
        public int effectID;
        /// <summary>
        /// Cleared during the GoToBack tween. While it is cleared, AIManager does not patrol this
        /// fish and does not chase it as a target.
        /// </summary>
        public bool isMove = true;
        #region
        /// <summary>
        /// 鱼的攻击速度
        /// </summary>
        float atkSpeed;
        /// <summary>
        /// 鱼的攻击速度
        /// </summary>
        public float AtkSpeed { get { return atkSpeed; } set { atkSpeed = value; } }
        #endregion

        AIManager manager;
        GameObject hangoverEffect;
        /// <summary>
        /// 鱼的特效位置
        /// </summary>
        Transform hangoverTransform;
        Transform attackPos;
        /// <summary>
        /// 鱼的特效位置
        /// </summary>
        public Transform HangoverTransform { get { return hangoverTransform ?? (hangoverTransform = fishModel.transform.Find(effPath)); } }
        /// <summary>
        /// Supplies the position passed with the player's score event in UpdateScore.
        /// </summary>
        public Transform AttackPos { get { return attackPos ?? (attackPos = fishModel.transform.Find(attackPath)); } }
        #region
        /// <summary>
        /// A null config only logs and returns, leaving config null. lastLevel is seeded from the
        /// current Level so the first UpdateScore can detect a level change.
        /// </summary>
        public Fish(FishConfig fishConfig)
        {
            if (fishConfig == null)
            {
                Debuger.Log("fishConfig is null");
                return;
            }
            config = fishConfig;
            lastLevel = Level;
        }
        /// <summary>
        /// Does nothing if the view already exists. The model is parented without keeping its world
        /// position, so it sits at the root's origin. The model is built first because UpdateView
        /// needs it and AddTriggerListener and UpdateEffect need its child nodes. Only monster-camp
        /// fish get AIManager.
        /// </summary>
        public override void CreateView()
        {
            if (entityRoot != null)
            {
                return;
            }
            entityRoot = new GameObject(Name + EntityID);
            entityRoot.transform.position = pos;
            // The level scale goes on the model in UpdateView; the root stays at full size.
            entityRoot.transform.localScale = new Vector3(1, 1, 1);
            string prefabName = config.Res[0];
            fishModel = Singleton<ResourcesManager>.Instance.GetResource<GameObject>(prefabName, "Art/");
            fishModel = GameObject.Instantiate(fishModel);
            fishModel.name = "Fish";
            fishModel.transform.SetParent(entityRoot.transform, false);
            UpdateView();
            if (camp == Camp.Monster)
            {
                AddAI();
            }
            AddRigidbody();
            AddController();
            AddTriggerListener();
            UpdateEffect();
        }
        /// <summary>
        /// Level 1 uses index 0 of the Speed and Scale arrays; for example, Level 2 with Scale {1,
        /// 1.5} scales the model to 1.5 on each axis. This also overwrites any speed set by
        /// AddSpeed.
        /// </summary>
        public void UpdateView()
        {
            if (fishModel == null)
            {
                Debuger.LogError("资源为null");
                return;
            }
            MoveSpeed = config.Speed[Level - 1];
            fishModel.transform.localScale = new Vector3(config.Scale[Level - 1], config.Scale[Level - 1], config.Scale[Level - 1]);
        }
        private void AddAI()
        {
            if (entityRoot != null)
            {
                manager = entityRoot.AddComponent<AIManager>();
                manager.OnInit(this);
            }
        }
        private void AddController()
        {
            if (fishModel != null)
            {
                controller = fishModel.AddComponent<PlayerController>();
            }
        }
        #endregion
        /// <summary>
        /// Returns level and kill count to their start values and drops the cached transforms that
        /// belong to the model about to be destroyed.
        /// </summary>
        private void OnReset()
        {
            level = 1;
            lastLevel = level;
            killCount = 0;
            hangoverTransform = null;
            attackPos = null;
        }
        private void ReleaseEffect()
        {
            if (hangoverEffect != null)
            {
                GameObject.Destroy(hangoverEffect);
                hangoverEffect = null;
            }
        }
        /// <summary>
        /// OnReset runs first. Then the effect is destroyed, the AI component is disabled but not
        /// removed, and the model is destroyed, all before base.ReleaseView.
        /// </summary>
        public override void ReleaseView()
        {
            OnReset();
            ReleaseEffect();
            if (manager != null)
            {
                manager.enabled = false;
            }
            if (fishModel != null)
            {
                GameObject.Destroy(fishModel);
                fishModel = null;
            }
            base.ReleaseView();
        }
        /// <summary>
        /// Builds a preview copy of the model with its configured camera parented under it. It
        /// reuses the fishModel field of the in-game view, and ReleaseUIView destroys both objects.
        /// </summary>
        public void CreateUIView()
        {
            string prefabName = config.Res[0];
            fishModel = GameObject.Instantiate(Singleton<ResourcesManager>.Instance.GetResource<GameObject>(prefabName, "Art/"));
            cameraGo = GameObject.Instantiate(Singleton<ResourcesManager>.Instance.GetResource<GameObject>(config.CameraName, "Camera/"));
            if (fishModel != null)
            {
                cameraGo.transform.SetParent(fishModel.transform, false);
            }
        }
        GameObject cameraGo;
        GameObject uiFishModel;
        public void CreateSettlementUIView(Vector3 pos)
        {
            string prefabName = config.Res[0];
            uiFishModel = GameObject.Instantiate(Singleton<ResourcesManager>.Instance.GetResource<GameObject>(prefabName, "Art/"));
            cameraGo = GameObject.Instantiate(Singleton<ResourcesManager>.Instance.GetResource<GameObject>(config.SettlementCameraName, "Camera/"));
            if (uiFishModel != null)
            {
                // The given position is multiplied by 1000, so (1, 0, 0) becomes (1000, 0, 0); the
                // settlement camera follows as a child.
                uiFishModel.transform.position = pos * 1000f;
                cameraGo.transform.SetParent(uiFishModel.transform, false);
            }
        }
        public void ReleaseSettlementUIView()
        {
            if (cameraGo != null)
            {
                GameObject.Destroy(cameraGo);
            }
            if (uiFishModel != null)
            {
                GameObject.Destroy(uiFishModel);
            }
        }
        public void HiddleUIView()
        {
            if (fishModel != null)
            {
                fishModel.gameObject.SetActive(false);
            }
        }
        public void ShowUIView()
        {
            if (fishModel != null)
            {
                fishModel.gameObject.SetActive(true);
            }
        }
        public void ReleaseUIView()
        {
            if (cameraGo != null)
            {
                GameObject.Destroy(cameraGo);
            }
            if (fishModel != null)
            {
                GameObject.Destroy(fishModel);
            }
        }

        /// <summary>
        /// Each call fires the attack trigger and records the state, so a later Idle call is not
        /// skipped.
        /// </summary>
        public override void Attack()
        {
            Controller.Attack();

            stat = FishStat.Attack;
        }

        public override void Move()
        {
            Controller.Move();
            stat = FishStat.Move;
        }
        public List<Fish> GetEatFishes()
        {
            return null;
        }
        /// <summary>
        /// Sets the speed to the boost value until OnResetSpeed, or a level change through
        /// UpdateView, restores the level speed.
        /// </summary>
        public void AddSpeed()
        {
            MoveSpeed = config.AddSpeed;
        }
        /// <summary>
        /// The effect config comes from effectID, and no config means no effect. The effect is
        /// created only once and hung on the model's effect bone when that bone exists; otherwise
        /// it stays unparented.
        /// </summary>
        void UpdateEffect()
        {
            FishEffectConfig config = ConfigPool.GetConfig<FishEffectConfig>(this.effectID);
            if (config == null)
            {
                return;
            }
            if (hangoverEffect == null)
            {
                hangoverEffect = GameObject.Instantiate(Singleton<ResourcesManager>.Instance.GetResource<GameObject>(config.Res[0], "Art/Effect/"));
                if (HangoverTransform != null)
                {
                    hangoverEffect.transform.SetParent(HangoverTransform, false);
                }
            }
        }

        public void OnResetSpeed()
        {
            MoveSpeed = config.Speed[Level - 1];
        }
        /// <summary>
        /// Fires the move animation and steps the root along the normalized (x, y) at moveSpeed per
        /// second. It then clamps the position into the rectangle left..right by bottomPos..topPos,
        /// with z forced to 0. Example: (1, 1) at speed 2 moves about 1.41 per second on each axis,
        /// and (0, 0) normalizes to zero and does not move. A player fish posts PlayerUpdatePos
        /// after every step.
        /// </summary>
        public override void Move(int x, int y)
        {
            Move();
            entityRoot.transform.position += new Vector3(x, y, 0).normalized * moveSpeed * Time.deltaTime;
            posx = entityRoot.transform.position.x;
            posy = entityRoot.transform.position.y;
            if (posx <= left)
            {
                posx = left;
            }
            else if (posx >= right)
            {
                posx = right;
            }

            if (posy >= topPos)
            {
                posy = topPos;
            }
            else if (posy <= bottomPos)
            {
                posy = bottomPos;
            }
            entityRoot.transform.position = new Vector3(posx, posy, 0);
            if (camp == Camp.Player)
            {
                EventDispatcher.PostEvent(PlayerEvents.PlayerUpdatePos, null);
            }

        }
        /// <summary>
        /// Movement bounds in world units, used by Move(int, int).
        /// </summary>
        public float left = -9.86f;
        public float right = 11.31f;
        public float topPos = 6.18f;
        public float bottomPos = -6.27f;

        float posx;
        float posy;
        /// <summary>
        /// Stores the heading and sets the root rotation in two steps. First the roll becomes -tilt
        /// / 2, where tilt is the angle, or 180 - angle when the angle is above 100. Then yaw is
        /// -angle for angles from 0 to 180 and the angle itself otherwise, and the roll read back
        /// is zeroed when yaw lies between -190 and -170. Example: 180 gives rotation (0, -180, 0),
        /// and 270 gives tilt -90, roll 45 and rotation (0, 270, 45).
        /// </summary>
        public void Rotate(float angle)
        {
            fishAngle = angle;
            float tilt = angle;
            if (angle > 100f)
            {
                tilt = 180 - angle;
            }
            entityRoot.transform.eulerAngles = new Vector3(0, entityRoot.transform.eulerAngles.y, tilt / 2f * -1f);
            float yaw = angle;
            if (angle >= 0 && angle <= 180)
            {
                yaw = yaw * -1;
            }
            float z = entityRoot.transform.eulerAngles.z;
            if (yaw >= -190 && yaw <= -170)
            {
                z = 0;
            }
            entityRoot.transform.eulerAngles = new Vector3(0, yaw, z);
        }
        /// <summary>
        /// Skips when already idle, so the Stand trigger is not set again on every call.
        /// </summary>
        public void Idle()
        {
            if (stat == FishStat.Idle)
            {
                return;
            }
            Controller.Idle();
            stat = FishStat.Idle;
        }

        public void Rotate()
        {
            Controller.Rotate();
        }


        /// <summary>
        /// Wires both trigger children to OnTrigger and tags them with this EntityID, which another
        /// fish's OnTrigger uses to find this fish through EntityManager. If the head has no
        /// ATrigger, the tail is left unwired as well.
        /// </summary>
        public void AddTriggerListener()
        {
            headATrigger = fishModel.transform.Find(headATriggerPath).GetComponent<ATrigger>();
            if (headATrigger == null)
            {
                Debuger.LogError("head node is null");
                return;
            }
            headATrigger.onTrigger = OnTrigger;
            headATrigger.ID = EntityID;
            tailATrigger = fishModel.transform.Find(tailATriggerPath).GetComponent<ATrigger>();
            if (tailATrigger == null)
            {
                Debuger.LogError("tail node is null");
                return;
            }
            tailATrigger.onTrigger = OnTrigger;
            tailATrigger.ID = EntityID;
        }

        /// <summary>
        /// Gravity is off so the body does not fall. Unity reports trigger contacts only when at
        /// least one side has a Rigidbody.
        /// </summary>
        public void AddRigidbody()
        {
            if (entityRoot != null)
            {
                Rigidbody rigidbody = entityRoot.AddComponent<Rigidbody>();
                rigidbody.useGravity = false;
            }
        }
        CapsuleCollider headCapsuleCollider;
        /// <summary>
        /// Null until AddTriggerListener has found the head trigger; cached after the first lookup.
        /// </summary>
        public CapsuleCollider HeadCapsuleCollider
        {
            get
            {
                if (headATrigger != null)
                {
                    return headCapsuleCollider ?? (headCapsuleCollider = headATrigger.GetComponent<CapsuleCollider>());
                }
                return null;
            }
        }
        /// <summary>
        /// Knocks the fish BackDistance units along its last heading over BackTime seconds; isMove
        /// stays false until BackEnd runs when the tween completes.
        /// </summary>
        public void GoToBack()
        {
            Vector3 pos = GetNewPoint(entityRoot.transform.position, fishAngle, config.BackDistance);
            isMove = false;
            entityRoot.transform.DOLocalMove(pos, config.BackTime).OnComplete(BackEnd);
        }
        public void BackEnd()
        {
            isMove = true;
        }
        /// <summary>
        /// Offsets the point by dis along the angle, with y inverted and z dropped. For example,
        /// angle 0 and dis 2 give (x + 2, y), and angle 90 gives (x, y - 2).
        /// </summary>
        public Vector3 GetNewPoint(Vector3 point, float angle, float dis)
        {
            double radians = angle * Math.PI / 180;
            float dx = (float)Math.Cos(radians) * dis;
            float dy = -(float)Math.Sin(radians) * dis;
            return new Vector3(point.x + dx, point.y + dy);
        }
        CapsuleCollider tailCapsuleCollider;
        public CapsuleCollider TailCapsuleCollider
        {
            get
            {
                if (tailATrigger != null)
                {
                    return tailCapsuleCollider ?? (tailCapsuleCollider = tailATrigger.GetComponent<CapsuleCollider>());
                }
                return null;

            }
        }
        /// <summary>
        /// Only the head collider is checked before both colliders are switched.
        /// </summary>
        public void EnableTrigger(bool enable)
        {
            if (HeadCapsuleCollider != null)
            {
                HeadCapsuleCollider.enabled = enable;
                TailCapsuleCollider.enabled = enable;

            }
        }
        /// <summary>
        /// Moves to the point while shrinking to zero over 0.3 seconds, then EatEnd respawns the
        /// fish.
        /// </summary>
        public void MoveToPoint(Vector3 vector3)
        {
            entityRoot.transform.DOMove(vector3, 0.3f);
            entityRoot.transform.DOScale(0, 0.3f).OnComplete(EatEnd);
        }
        /// <summary>
        /// Only contacts on this fish's head trigger are handled; a contact on its tail is settled
        /// by the other fish's head instead. Food gives EatFood without counting a kill and removes
        /// the food. In a head-on contact the higher score is rewarded: a higher level takes the
        /// other's whole score, and an equal level takes Level * EatFood. The lower-scoring side
        /// loses Level * EatFood at equal level, or is swallowed and drops a level when its level
        /// is lower. Equal scores change nothing.
        /// </summary>
        public void OnTrigger(ATrigger trigger, Collider collider)
        {
            if (trigger.triggerType == TriggerType.Head)
            {
                ATrigger atrigger = collider.transform.GetComponent<ATrigger>();
                if (atrigger == null)
                {
                    Debuger.LogError(collider.gameObject.name + "ATrigger is null");
                    return;
                }
                // Global settings row 1 supplies EatFood.
                var config = ConfigPool.GetConfig<GlobalConfig>(1);
                if (atrigger.triggerType == TriggerType.Food)
                {
                    Attack();
                    UpdateScore(config.EatFood, false);
                    MonoSingleton<FoodManager>.Instance.Delete(atrigger.gameObject);
                }
                else
                {
                    Fish fish = MonoSingleton<EntityManager>.Instance.FindMonster(atrigger.ID) as Fish;
                    if (fish == null)
                    {
                        Debuger.Log("fish is null");
                        return;
                    }

                    if (atrigger.triggerType == TriggerType.Head)
                    {
                        if (Score > fish.Score)
                        {
                            Attack();
                            if (Level > fish.Level)
                            {
                                UpdateScore(fish.Score);
                            }
                            else if (Level == fish.Level)
                            {
                                UpdateScore(fish.Level * config.EatFood);
                            }
                        }
                        else if (Score == fish.Score)
                        {
                            Debuger.Log("score == fish.score");
                        }
                        else if (Score < fish.Score)
                        {
                            if (Level < fish.Level)
                            {
                                // A player fish is swallowed only below level 3, but it drops a
                                // level either way.
                                if (camp != Camp.Player)
                                {
                                    EnableTrigger(false);
                                    MoveToPoint(fish.entityRoot.transform.position);
                                }
                                else
                                {
                                    if (this.Level < 3)
                                    {
                                        EnableTrigger(false);
                                        MoveToPoint(fish.entityRoot.transform.position);
                                    }
                                }

                                HighAtkLow();
                            }
                            else if (Level == fish.Level)
                            {
                                UpdateScore(-Level * config.EatFood, false);
                            }
                        }

                    }
                    else if (atrigger.triggerType == TriggerType.Tail)
                    {
                        // When this fish's head hits the other's tail with a higher score and
                        // level, it takes the other's score, and the other is swallowed (a player
                        // only below level 3) and drops a level. With a lower score, this fish is
                        // knocked back.
                        if (Score > fish.Score)
                        {
                            Attack();
                            if (Level > fish.Level)
                            {
                                UpdateScore(fish.Score);
                                if (fish.camp != Camp.Player)
                                {
                                    fish.EnableTrigger(false);
                                    fish.MoveToPoint(entityRoot.transform.position);
                                }
                                else
                                {
                                    if (fish.Level < 3)
                                    {
                                        fish.EnableTrigger(false);
                                        fish.MoveToPoint(entityRoot.transform.position);
                                    }
                                }
                                fish.HighAtkLow();


                            }
                            else if (Level == fish.Level)
                            {
                                UpdateScore(fish.Level * config.EatFood);
                            }
                        }
                        else if (Score == fish.Score)
                        {
                            Debuger.Log("score == fish.score");
                        }
                        else if (Score < fish.Score)
                        {
                            Attack();
                            GoToBack();
                            if (Level < fish.Level)
                            {
                                // The bite is the level gap times EatFood times this fish's level.
                                // For example, levels 1 and 3 with EatFood 5 give 2 * 5 * 1 = 10,
                                // which is gained here and taken from the other fish.
                                int biteScore = Math.Abs(this.Level - fish.Level) * config.EatFood * this.Level;
                                UpdateScore(biteScore);
                                fish.UpdateScore(-biteScore, false);
                            }
                            else if (Level == fish.Level)
                            {
                                // At equal level both fish lose Level * EatFood.
                                UpdateScore(-Level * config.EatFood, false);
                                fish.UpdateScore(-Level * config.EatFood, false);
                            }
                        }
                    }
                }
            }
        }
        int lastLevel;
        /// <summary>
        /// Adds s, floors the score at 1 and recomputes Level from the table. lastLevel still holds
        /// the old level during the player checks, so a drop from level 3 or higher, and any rise,
        /// is detected before lastLevel is updated. A level change refreshes speed and scale. kill
        /// defaults to true, so callers pass false for food and penalties to keep them out of the
        /// kill count. UpdateScore is always posted with this fish.
        /// </summary>
        public void UpdateScore(int s, bool kill = true)
        {
            Score += s;
            if (Score < 1)
            {
                Score = 1;
            }
            Level = GetLevelForScore(Score);
            if (camp == Camp.Player)
            {
                if (lastLevel > Level)
                {
                    if (lastLevel >= 3)
                    {
                        EventDispatcher.PostEvent(PlayerEvents.PlayerUpdateLevel, null);
                    }
                }
                if (lastLevel < Level)
                {
                    MonoSingleton<SoundManager>.Instance.PlayAudio("lvup");
                }
                EventDispatcher.PostEvent(PlayerEvents.PlayerScoreUpdate, null, AttackPos.position, s);
                if (s < 0)
                {
                    EventDispatcher.PostEvent(PlayerEvents.PlayerOnAttack, null);
                }
                else if (s > 0)
                {
                    // 吃图攻击音效
                    MonoSingleton<SoundManager>.Instance.PlayAudio("attack");
                }
            }
            if (lastLevel != Level)
            {
                UpdateView();
                lastLevel = Level;
            }
            if (kill)
            {
                killCount++;
            }
            EventDispatcher.PostEvent(PlayerEvents.UpdateScore, this);
        }

        /// <summary>
        /// Lowers the level by one, not below 1, then sets the score to that level's LevelConfig
        /// score through UpdateScore. Example: score 250 and a new level 2 with score 100 give
        /// UpdateScore(-150), leaving 100.
        /// </summary>
        private void HighAtkLow()
        {
            this.Level -= 1;
            if (this.level < 1)
            {
                this.level = 1;
            }
            LevelConfig config = ConfigPool.GetConfig<LevelConfig>(this.Level);
            if (config != null)
            {
                UpdateScore(-(this.Score - config.Score), false);
            }
        }
        /// <summary>
        /// Walks LevelConfig ids 1, 2, 3 and so on, and returns the lower id of the first pair
        /// whose scores bracket s. Past the last row it returns the highest id, and without row 1
        /// it returns 0. Example: with rows at 0, 100 and 300, s = 150 returns 2 and s = 500
        /// returns 3.
        /// </summary>
        int GetLevelForScore(int s)
        {
            LevelConfig startLevel = ConfigPool.GetConfig<LevelConfig>(1);
            if (startLevel == null)
            {
                return 0;
            }
            int i = 2;
            int last = 0;
            while (true)
            {
                LevelConfig endLevel = ConfigPool.GetConfig<LevelConfig>(i);
                if (endLevel != null)
                {
                    if (s >= startLevel.Score && s < endLevel.Score)
                    {
                        last = i - 1;
                        break;
                    }
                    startLevel = endLevel;
                    i++;
                }
                else
                {
                    return i - 1;
                }
            }
            return last;
        }

        /// <summary>
        /// Respawns the eaten fish at a random point drawn between the two given vectors, restores
        /// full scale, sets it to idle and turns its triggers back on.
        /// </summary>
        public void EatEnd()
        {
            Vector3 vector3 = RandomHelper.RandomVector(new Vector3(-5, 6, 0), new Vector3(-2.8f, 3.6f, 0));
            entityRoot.transform.position = vector3;
            entityRoot.transform.localScale = new Vector3(1, 1, 1);
            Idle();
            EnableTrigger(true);
        }
    }
}
