/*
 * Base for obstacles, with a virtual OnInit run from Awake and empty virtual view and click hooks.
 */
using UnityEngine;

namespace Valmevia
{
public class Obstacle : MonoBehaviour
{
    Transform mountTrans = null;

    private void Awake()
    {
        OnInit();
    }

    float x;
    public float X
    {
        get
        {
            return x;
        }

        set
        {
            x = value;
        }
    }

    float y;
    public float Y
    {
        get
        {
            return y;
        }

        set
        {
            y = value;
        }
    }

   
    /// <summary>
    /// The world position is set before parenting, and SetParent keeps the world position by
    /// default, so the object stays at (x, y, 0). The X and Y properties are left unchanged.
    /// </summary>
    public void SetXY(float x,float y,Transform t)
    {
        transform.position = new Vector3(x,y, 0f);
        transform.SetParent(t);
    }

    protected virtual void OnInit()
    {
       
    }


    protected virtual void CreateView()
    {
    }

    public virtual void OnClick()
    {
       
    }
}
}
