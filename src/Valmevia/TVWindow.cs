/*
 * Base window for screens driven by the arrow keys and the game's OK and back keys. Open enables
 * input, and OnUpdate turns a released key into one of the virtual OnClick hooks, which subclasses
 * override. The base hooks only play a sound, except back, which opens a pop-up asking for
 * confirmation and exits the game on OK.
 */
using CaltaLia;
using UnityEngine;

namespace Valmevia
{
    /// <summary>
    /// 电视机交互
    /// </summary>
    public abstract class TVWindow : Window
    {
        protected const int kSelectSize = 35;

        /// <summary>
        /// False until Open runs, so OnUpdate ignores keys before the window is first opened.
        /// </summary>
        protected bool keyClick = false;
        
        protected override void OnAwake()
        {
            
        }

        public override void Open(params object[] args)
        {
            keyClick = true;
            base.Open(args);
        }

        /// <summary>
        /// 点击左键
        /// </summary>
        protected virtual void OnClickLeft()
        {
            MonoSingleton<SoundManager>.Instance.PlayAudio("select");
        }

        /// <summary>
        /// 点击右键
        /// </summary>
        protected virtual void OnClickRight()
        {
            MonoSingleton<SoundManager>.Instance.PlayAudio("select");
        }

        /// <summary>
        /// 点击上键
        /// </summary>
        protected virtual void OnClickUp()
        {
            MonoSingleton<SoundManager>.Instance.PlayAudio("select");
        }

        /// <summary>
        /// 点击下键
        /// </summary>
        protected virtual void OnClickDown()
        {
            MonoSingleton<SoundManager>.Instance.PlayAudio("select");
        }

        /// <summary>
        /// 点击OK键
        /// </summary>
        protected virtual void OnClickOK()
        {
            MonoSingleton<SoundManager>.Instance.PlayAudio("button");
        }

        /// <summary>
        /// 点击esc键
        /// </summary>
        protected virtual void OnClickEsp()
        {
            PopUpBoxWindow window = MonoSingleton<WindowManager>.Instance.OpenWindow(WindowID.PopWindow) as PopUpBoxWindow;
            if (window != null)
            {
                // The text comes from Localization entry 302; the handlers set below replace any
                // the pop-up held from an earlier open.
                window.ShowContent(Localization.GetText(302, ""));

                window.onClickOK = OnClickEspOk;
                window.onCancel = OnClickEspCancel;
            }
        }

        protected virtual void OnClickEspCancel()
        {
            // Cancel closes only the pop-up; this window stays open.
            MonoSingleton<WindowManager>.Instance.CloseWindow(WindowID.PopWindow, true);
        }

        protected virtual void OnClickEspOk()
        {
            GameFrame.game.ExitGame();
        }


        public override void OnUpdate()
        {
            if (!keyClick)
                return;
            // The else-if chain handles at most one key per frame, checked in this order; a key
            // released in the same frame as one checked earlier is ignored.
            if (Input.GetKeyUp(KeyCode.UpArrow))
            {
                OnClickUp();
            }
            else if (Input.GetKeyUp(KeyCode.DownArrow))
            {
                OnClickDown();
            }
            else if (Input.GetKeyUp(KeyCode.LeftArrow))
            {
                OnClickLeft();
            }
            else if (Input.GetKeyUp(KeyCode.RightArrow))
            {
                OnClickRight();
            }
            else if (Input.GetKeyUp(GameFrame.game.kOkCode))
            {
                OnClickOK();
            }
            else if (Input.GetKeyUp(GameFrame.game.kBackCode))
            {
                OnClickEsp();
            }
        }
    }
}
