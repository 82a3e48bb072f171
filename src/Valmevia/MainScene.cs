/*
 * Opens the main window on load; on exit it deletes every tracked window, not only that one.
 */
namespace Valmevia
{
    public class MainScene : Scene
    {
        protected override void OnSceneInit()
        {
            MonoSingleton<WindowManager>.Instance.OpenWindow(WindowID.MainWindow);
        }

        protected override void OnSceneExit()
        {
            MonoSingleton<WindowManager>.Instance.CloseAllWindow();
            base.OnSceneExit();
        }
    }
}
