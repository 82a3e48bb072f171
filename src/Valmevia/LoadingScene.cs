/*
 * A holding scene between two others: it frees unused assets, shows the loading window, and on
 * entering asks for the stored target scene. The change flag makes the exit fade wait for both the
 * enter fade and the loading-complete report. Whichever of the two arrives second starts the fade,
 * and the end of that fade closes the window and lets the target activate.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace Valmevia
{
    public class LoadingScene : Scene
    {
        private bool change = false;
        protected override void OnSceneInit()
        {
            //内存压缩

            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            //打开loading界面
            MonoSingleton<WindowManager>.Instance.OpenWindow(WindowID.LoadingWindow);
        }

        protected override void OnSceneEnterFinish()
        {
            Debuger.Log("LoadingScene OnSceneEnterFinish");
            //创建异步加载
            MonoSingleton<LevelManager>.Instance.ChangeScene(MonoSingleton<LevelManager>.Instance.LoadingSceneId);
           
            if(!change)
            {
                change = true;
            }
            else
            {
                MonoSingleton<UIManager>.Instance.CreateFadePanel(MonoSingleton<WindowManager>.Instance.UIRoot, new Color(0, 0, 0, 0), 1, fadeTime, OnSceneExit);
            }
          
            base.OnSceneEnterFinish();
        }
        public override void OnLoadingComplete()
        {
            if (!change)
            {
                change = true;
            }
            else
            {
                MonoSingleton<UIManager>.Instance.CreateFadePanel(MonoSingleton<WindowManager>.Instance.UIRoot, new Color(0, 0, 0, 0), 1, fadeTime, OnSceneExit);
            }
        }
        /// <summary>
        /// Left empty so the request made on entry does not start the usual exit fade; the change
        /// flag logic starts it instead.
        /// </summary>
        public override void OnSceneExitStart()
        {
            
        }

        public override void OnLoadingProgress(int progress)
        {
        }
        protected override void OnSceneExit()
        {
            MonoSingleton<WindowManager>.Instance.CloseWindow(WindowID.LoadingWindow,true);
            base.OnSceneExit();
        }
    }
}
