/*
 * Shows the logo window when the scene loads, and deletes it on exit before the next scene may
 * activate.
 */
namespace Valmevia
{
    public class LogoScene : Scene
    {
        protected override void OnSceneInit()
        {
            MonoSingleton<WindowManager>.Instance.OpenWindow(WindowID.LogoWindow);
        }
        protected override void OnSceneExit()
        {
            MonoSingleton<WindowManager>.Instance.CloseWindow(WindowID.LogoWindow,true);
            base.OnSceneExit();
        }
    }
}
