/*
 * Login screen with one button. OnAwake finds the "Button" child, shows it and attaches a click
 * handler. The click hides the button and loads the main scene.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Valmevia
{
    public class LoginWindow : Window
    {

        [SerializeField]
        UnityEngine.UI.Button btnButton;

        public override void Open(params object[] args)
        {
            // base.Open is called without forwarding args.
            base.Open();
        }

        /// <summary>
        /// 窗口关闭之前
        /// </summary>
        protected override void Close()
        {
            base.Close();
        }

        protected override void OnAwake()
        {
            btnButton = transform.Find("Button").GetComponent<UnityEngine.UI.Button>();
            if (btnButton != null)
            {
                btnButton.gameObject.SetActive(true);
                EventTriggerListener.Get(btnButton.gameObject).onClick = OnClick;
            }
        }

        public void OnClick(GameObject go)
        {
            // Hiding the button first keeps it from being pressed again before the scene change.
            btnButton.gameObject.SetActive(false);
            MonoSingleton<LevelManager>.Instance.ChangeScene(SceneId.Main.ToString(), true, false);
        }
    }
}
