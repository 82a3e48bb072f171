/*
 * Move calls with or without a duration all go through the virtual LocalMove, whose base version
 * calls the empty SimpleLocalMove and reports success.
 */
using UnityEngine;

namespace Valmevia
{
public class Actor : MonoBehaviour  {
	Animation anim;
	

	public bool Move(int x,int y,float duration)
	{
     
        return LocalMove(x, y,duration);
	}

    public virtual bool Move(int x, int y)
    {
        return Move(x, y, 0);
    }


    public virtual bool LocalMove(int x,int y,float duration)
	{
        SimpleLocalMove(x, y, duration);
        return true;
    }

	public void SimpleLocalMove(int x,int y,float duration)
	{
	}

}
}
