/*
 * Keyboard control for the main fish, active only while the Fish scene is current. Arrow keys set
 * a direction that persists between frames, and every frame the fish is turned toward that
 * direction and moved along it. The OK key toggles a boost: while it is on, a budget counted in
 * whole seconds drains and the fish's speed is raised. When the budget runs out or the key is
 * pressed again, the speed is reset and the budget refills by one per second up to
 * GlobalConfig.SpeedUp.
 */
using DG.Tweening;
using UnityEngine;

namespace Valmevia
{
    public class GameInput : MonoSingleton<GameInput>
    {
        /// <summary>
        /// Current direction, one of four unit steps, or (0,0) before any arrow key is pressed; it
        /// is kept across frames so the fish keeps moving.
        /// </summary>
        int x = 0;
        int y = 0;
        private float lastDownTime = 0f;
        private float lastUpTime = 0;
        private float onClickSpeed = 0;
        private float boostTime = 0;
        private SpeedType speedType = SpeedType.None;
        /// <summary>
        /// Looked up each frame until EntityManager returns a main fish, then kept.
        /// </summary>
        private Fish fish;
        private GlobalConfig globalConfig;
        private void Awake()
        {
            globalConfig = ConfigPool.GetConfig<GlobalConfig>(1);
            if (globalConfig != null)
            {
                // The boost budget starts full.
                boostTime = globalConfig.SpeedUp;
            }
        }
        private void Update()
        {
            if (MonoSingleton<LevelManager>.Instance.CurrentSceneId != SceneId.Fish.ToString())
                return;
            if(fish== null)
            {
                fish = MonoSingleton<EntityManager>.Instance.GetMainEntity() as Fish;
            }
            
            if (fish == null || !fish.isMove)
                return;
           
            // Only one key is handled per frame, checked in the order up, down, left, right, OK.
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                x = 0;
                y = 1;
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                x = 0;
                y = -1;
            }
            else if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                y = 0;
                x = -1;
            }
            else if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                y = 0;
                x = 1;
            }else if (Input.GetKeyDown(GameFrame.game.kOkCode))
            {
                // From None or Up a press starts a boost and plays the sound; during a boost a
                // press stops it.
                if (speedType == SpeedType.None || speedType == SpeedType.Up)
                {
                    speedType = SpeedType.Down;
                    MonoSingleton<SoundManager>.Instance.PlayAudio("rush");
                }
                else
                {
                    speedType = SpeedType.Up;
                }
            }
            // Each full second of boost costs one unit of boostTime. With SpeedUp 3 the ticks leave
            // 2, 1 and 0; the next tick reaches -1, which clamps to 0, switches to Up and resets
            // the speed, about four seconds in.
            if (speedType == SpeedType.Down)
            {
                lastUpTime = 0;
                // A zero stamp marks the start of a new one-second interval; the speed is raised
                // and the time is recorded.
                if (lastDownTime == 0)
                {
                    lastDownTime = Time.time;
                    AddSpeed();
                }
                if (Time.time - lastDownTime >= 1)
                {
                    boostTime--;
                    if (boostTime < 0f)
                    {
                        boostTime = 0;
                        speedType = SpeedType.Up;
                        OnResetSpeed();
                    }
                    else
                    {
                        AddSpeed();
                    }
                    lastDownTime = 0;
                }
            }
            else if (speedType == SpeedType.Up)
            {
                lastDownTime = 0;
                // Entering Up resets the speed once; after that each full second adds one to the
                // budget.
                if (lastUpTime == 0)
                {
                    lastUpTime = Time.time;
                    OnResetSpeed();
                }
                if (Time.time - lastUpTime >= 1)
                {
                    boostTime++;
                    lastUpTime = Time.time;
                    Debuger.Log(boostTime);
                    if (boostTime >= globalConfig.SpeedUp)
                    {
                        boostTime = globalConfig.SpeedUp;
                    }
                }
            }

            float angle = GetAngle(x, y);
            fish.Rotate(angle);

            fish.Move(x, y);
        }
        void OnResetSpeed()
        {
            if (fish != null)
            {
                fish.OnResetSpeed();
            }
        }
        void AddSpeed()
        {
            if (fish != null)
            {
                fish.AddSpeed();
            }
        }
        /// <summary>
        /// Takes atan2 with x first, so the angle is measured from +y, then adds 90 degrees: up
        /// (0,1) gives 90, right (1,0) gives 180, left (-1,0) gives 0, down gives 270 and (0,0)
        /// gives 90.
        /// </summary>
        public float GetAngle(float x, float y)
        {
            float radians = Mathf.Atan2(x, y);
            return radians * Mathf.Rad2Deg + 90f;
        }



    }
}
