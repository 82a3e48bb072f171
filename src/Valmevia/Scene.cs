/*
 * Base class for scenes. On Awake it runs OnSceneInit, starts a fade from opaque black to clear,
 * and registers itself as LevelManager's current scene. Leaving works the other way:
 * OnSceneExitStart fades to black, and the end of that fade calls OnSceneExit, which tells
 * LevelManager to activate the waiting scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Valmevia
{
    public abstract class Scene : MonoBehaviour
    {
        private GameObject canvas;
        /// <summary>
        /// Duration in seconds of both the enter fade and the exit fade.
        /// </summary>
        protected float fadeTime = 0.7f;

        [SerializeField]
        protected string m_Id;
        public string Id
        {
            get
            {
                return m_Id;
            }
        }

        public virtual void ResetScene()
        {
         
        }

        protected void Awake()
        {
            //顺序调用
            OnSceneInit();
            OnSceneEnter();
            MonoSingleton<LevelManager>.Instance.CurrentScene = this;

        }


        protected virtual void OnSceneInit()
        {
         
        }
        protected virtual void OnSceneEnter()
        {
            MonoSingleton<UIManager>.Instance.CreateFadePanel(MonoSingleton<WindowManager>.Instance.UIRoot, new Color(0, 0, 0, 1), 0, fadeTime,OnSceneEnterFinish);


        }
        protected virtual void OnSceneEnterFinish()
        {
            MonoSingleton<UIManager>.Instance.RemoveFadePanel();
        }

        public virtual void OnSceneExitStart()
        {
            MonoSingleton<UIManager>.Instance.CreateFadePanel(MonoSingleton<WindowManager>.Instance.UIRoot, new Color(0, 0, 0, 0), 1, fadeTime, OnSceneExit);
        }
        /// <summary>
        /// Overrides that call this base last finish their own cleanup before the next scene is
        /// allowed to activate.
        /// </summary>
        protected virtual void OnSceneExit()
        {
            MonoSingleton<LevelManager>.Instance.NextSceneStart();
        }

        public virtual void OnLoadingProgress(int progress)
        {

        }
        public virtual void OnLoadingComplete()
        {
            
        }

        public virtual bool OnCanChangeScene()
        {
            return true;
        }
       
    }
}
