/*
 * Shows the login window when the scene loads, and deletes it on exit before the next scene may
 * activate.
 */
namespace Valmevia
{
    public class LoginScene : Scene
    {
        protected override void OnSceneInit()
        {
            MonoSingleton<WindowManager>.Instance.OpenWindow(WindowID.LoginWindow);
        }

        protected override void OnSceneExit()
        {
            MonoSingleton<WindowManager>.Instance.CloseWindow(WindowID.LoginWindow,true);
            base.OnSceneExit();
        }
    }
}
