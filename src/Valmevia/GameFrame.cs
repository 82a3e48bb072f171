/*
 * Keeps a single persistent game object. A second instance destroys itself in Awake, while the
 * first applies enableLog to logging and calls StartGame once, guarded by start.
 */
using UnityEngine;

namespace Valmevia
{
public abstract class GameFrame : MonoBehaviour {
         
	public static GameFrame game = null;
	public virtual void StartGame(){
	}
	protected bool start = false;
	public bool enableLog = false;

	public KeyCode kOkCode=KeyCode.A;
	public KeyCode kBackCode=KeyCode.A;
	public bool GameStart{

		get{ return start; }
	}

	void Awake(){

		if (game != null && game!=this) 
		{
			DestroyImmediate(gameObject);
			return;
		}
		game = this;
		DontDestroyOnLoad (this);

		if (!start) {
			start = true;
			Debuger.EnableLog = enableLog;
			StartGame ();
		}

    }
	
	public virtual void ExitGame(){
		
		Destroy (this);
	}

}
}
