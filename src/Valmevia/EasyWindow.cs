/*
 * Routes a joystick and a speed button to the main entity, which is cast to Fish. Awake finds both
 * controls and binds button press and release to AddSpeed and OnResetSpeed. Open subscribes to the
 * joystick's move and move-end events and fetches the main entity once. Each move turns the stick
 * vector into an angle and per-axis signs, then calls Rotate and Move on the fish. Releasing the
 * stick calls Idle.
 */
using UnityEngine;

namespace Valmevia
{
    public class EasyWindow : Window
    {

        ETCJoystick etcJoystick;
        //AI 玩家
        private Fish fish;
        [SerializeField]
        UnityEngine.UI.Button btnSpeed;
        int x;
        int y;
        private void Awake()
        {
            // The joystick is looked up among the children, and the button by the child name
            // "btnSpeed". Either lookup failing makes Awake throw.
            etcJoystick = GetComponentInChildren<ETCJoystick>();
            btnSpeed = transform.Find("btnSpeed").GetComponent<UnityEngine.UI.Button>();
            EventTriggerListener.Get(btnSpeed.gameObject).onDown = AddSpeed;
            EventTriggerListener.Get(btnSpeed.gameObject).onUp = OnResetSpeed;
        }

        private void OnResetSpeed(GameObject go)
        {
            if (fish != null)
            {
                fish.OnResetSpeed();
            }
        }

        private void AddSpeed(GameObject go)
        {
            if (fish != null)
            {
                fish.AddSpeed();
            }
        }

        public override void Open(params object[] args)
        {
            etcJoystick.onMove.AddListener(OnMove);
            etcJoystick.onMoveEnd.AddListener(OnMoveEnd);
            if (fish == null)
            {
                // The main entity is fetched only while fish is null, so a later Open keeps the
                // first one it found.
                fish = (Fish)MonoSingleton<EntityManager>.Instance.GetMainEntity();
            }
            base.Open(args);
        }

        private void OnMoveEnd()
        {
            if (fish != null)
            {
                fish.Idle();
            }
        }

        bool isMoveJoystick = false;

        private void OnMove(Vector2 vector2)
        {
            if (fish == null) return;
            // Each axis becomes -1, 0 or 1 by its sign alone, so stick deflection only affects the
            // angle. For example, (0.3, -0.8) gives x = 1 and y = -1.
            x = 0;
            y = 0;
            //摇杆反馈的xy
            if (vector2.y > 0)
            {
                y = 1;
            }
            else if (vector2.y < 0)
            {
                y = -1;
            }

            if (vector2.x > 0)
            {
                x = 1;
            }
            else if (vector2.x < 0)
            {
                x = -1;
            }

            float target = GetAngle(vector2.x, vector2.y);
            fish.Rotate(target);
            fish.Move(x,y);
        }

        protected override void Close()
        {
            base.Close();
        }

        protected override void OnAwake()
        {
            base.OnAwake();
        }

        /// <summary>
        /// The arguments are passed to Atan2 as (x, y), so the angle is measured from the +y axis
        /// toward +x, and then 90 degrees are added. (0, 1) gives 0 + 90 = 90, and (1, 0) gives
        /// atan2(1, 0) = π/2, which is 90 + 90 = 180.
        /// </summary>
        public float GetAngle(float x, float y)
        {
            float radians = Mathf.Atan2(x, y);
            return radians * 180 / Mathf.PI + 90;
        }
    }
}
