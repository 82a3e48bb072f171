/*
 * Tracks the active scene and drives scene switches. With no registered scene, ChangeScene loads
 * the target directly. Otherwise the StartLoading coroutine asks the current scene to fade out and
 * loads the target asynchronously with activation held back. The load activates only when
 * NextSceneStart is called from the outgoing scene's exit. After activation the coroutine reports
 * progress 1 to 100, one step per frame, and then completion, all to whichever scene is current at
 * that point.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

namespace Valmevia
{
    public class LevelManager : MonoSingleton<LevelManager>
    {
        private Scene m_CurrentScene;
        public Scene CurrentScene
        {
            get
            {
                return m_CurrentScene;
            }

            set
            {
                m_CurrentScene = value;
            }
        }

        public string CurrentSceneId
        {
            get
            {
                if (m_CurrentScene)
                {
                    return m_CurrentScene.Id;
                }
                return SceneId.GsNone.ToString();
            }
        }

        public string LoadingSceneName = "Loading";

        public string LogoSceneName = "Logo";

        public string m_NextSceneId = "";

        public string LoadingSceneId="";

        public void OnLoadingProgress(int progress)
        {
            if(m_CurrentScene)
            {
                m_CurrentScene.OnLoadingProgress(progress);
            }
        }

        public void OnLoadingComplete()
        {
            if(m_CurrentScene)
            {
                m_CurrentScene.OnLoadingComplete();
            }
        }

        public void ChangeScene(string scene, bool forceChange = true,bool useLoadingScene=false)
        {
            
            // A non-empty m_NextSceneId blocks new requests; StartLoading clears it before its
            // first yield, so during the LoadScene call itself.
            if (m_NextSceneId.Length > 0)
           
            { 
                    return;
            }

            // With forceChange false, a request for the scene that is already current is ignored;
            // the default true reloads it.
            if (!forceChange && CurrentSceneId == scene)
            {
                return;
            }
            if (!m_CurrentScene)  //如果当前没有场景，就直接跳转场景
            {
                SceneManager.LoadScene(scene);
                m_NextSceneId = "";
            }
            else
            {
                // With a loading scene, the Loading scene is loaded first and the real target
                // waits in LoadingSceneId until that scene asks for it.
                if (useLoadingScene)
                {
                    m_NextSceneId = SceneId.Loading.ToString();

                    LoadingSceneId = scene;
                }
                else
                {
                    m_NextSceneId = scene;
                    LoadingSceneId = "";
                }
                LoadScene(m_NextSceneId);
            }

        }

        public void LoadScene(string scene)
        {

            StartCoroutine(StartLoading(scene));

        }

        public IEnumerator StartLoading(string scene)
        {
            if (m_CurrentScene == null)
            {
                m_NextSceneId = "";
                NextSceneStart();
            }
            else
            {
                if(m_CurrentScene.OnCanChangeScene())
                {
                    m_NextSceneId = "";
                    m_CurrentScene.OnSceneExitStart();
                }
                else
                {
                    m_NextSceneId = "";
                    yield return new WaitForEndOfFrame();
                }

            }
           
            int displayProgress = 0;
            int toProgress = 0;
            // op is assigned before any exit fade can finish, because OnSceneExitStart only starts
            // a timed fade and no yield comes between it and this line. The fade's NextSceneStart
            // call therefore finds this operation.
            op = SceneManager.LoadSceneAsync(scene);

            op.allowSceneActivation = false;

            // isDone stays false while scene activation is held back, so this loop waits for
            // NextSceneStart.
            while (!op.isDone)
            {
                yield return new WaitForEndOfFrame();
            }
            toProgress = 100;
            while (displayProgress < toProgress)
            {
                OnLoadingProgress(++displayProgress);
                yield return new WaitForEndOfFrame();
            }

            OnLoadingComplete();
        }

        AsyncOperation op;
        public void NextSceneStart()
        {
            if(op!=null)
            {
                op.allowSceneActivation = true;
            }
        }
    }
}
