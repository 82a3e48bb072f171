// Stand-in for EasyTouch's joystick (ETCJoystick): the arrow keys held each frame are the stick.
using UnityEngine;
using UnityEngine.Events;

public class ETCJoystick : MonoBehaviour
{
    public UnityEvent<Vector2> onMove = new UnityEvent<Vector2>();
    public UnityEvent onMoveEnd = new UnityEvent();
    bool moving;

    void Update()
    {
        // Each axis is only -1, 0 or 1; EasyTouch's stick gives intermediate values.
        float x = (Input.GetKey(KeyCode.RightArrow) ? 1 : 0) - (Input.GetKey(KeyCode.LeftArrow) ? 1 : 0);
        float y = (Input.GetKey(KeyCode.UpArrow) ? 1 : 0) - (Input.GetKey(KeyCode.DownArrow) ? 1 : 0);
        if (x != 0 || y != 0)
        {
            moving = true;
            onMove.Invoke(new Vector2(x, y));
        }
        else if (moving)
        {
            moving = false;
            onMoveEnd.Invoke();
        }
    }
}
