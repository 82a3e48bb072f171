/*
 * Starts the game by setting the confirm and back keys, initializing modules and the platform
 * plugin, and switching to the logo scene. Exiting quits the application before the base class
 * destroys this component.
 */
using UnityEngine;

namespace Valmevia
{
    public class GameApp : GameFrame
    {
        public override void StartGame()
        {
            Debuger.Log("GameStart");
            OnInitKey();
            ModuleCenter.Initialize();
            PlatformPluginAdapter.Get();
            MonoSingleton<LevelManager>.Instance.ChangeScene(SceneId.Logo.ToString());
        }

        /// <summary>
        /// 初始化按键
        /// </summary>
        private void OnInitKey()
        {
            kOkCode = KeyCode.JoystickButton0;
            kBackCode = KeyCode.Escape;
        }

        public override void ExitGame()
        {
            Debuger.Log("ExieGame");
            Application.Quit();
            base.ExitGame();
        }
    }
}
