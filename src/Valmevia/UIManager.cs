/*
 * Manages a single full-screen fade panel. Creating one destroys any previous panel, instantiates
 * the FadePanel prefab under the given parent, and tweens its image alpha to the target over the
 * given time. The callback is invoked after the tween ends.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;

namespace Valmevia
{
    public class UIManager : MonoSingleton<UIManager>
    {
        
        /// <summary>
        /// 淡入淡出材质
        /// </summary>
        /// <param name="parent">交互范围设计</param>
        /// <returns></returns>
        private Tweener fadeTweener = null;
        private GameObject fadePanel;
        private Sequence fadeSequence;
        public GameObject CreateFadePanel(GameObject parent, Color color, float toAlpha, float timeSec,DG.Tweening.TweenCallback onComplete,bool autoKill=false)
        {
            if(fadePanel!=null)
            {
                GameObject.Destroy(fadePanel);
            }
            fadeSequence = DOTween.Sequence();
            // With no parent, no new panel is made and onComplete is never called.
            if (parent!=null)
            {
                fadePanel = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/FadePanel"));
                fadePanel.transform.SetParent(parent.transform, false);
                var img = fadePanel.GetComponent<Image>();
                // The starting color sets the initial alpha. For example, alpha 1 tweened to 0
                // fades black out, and alpha 0 tweened to 1 fades black in.
                img.color = color;
                fadeTweener = DOTween.ToAlpha(() => img.color, c => img.color = c, toAlpha, timeSec);
                fadeSequence.Append(fadeTweener);
                fadeSequence.AppendCallback(onComplete);
                fadeSequence.Play();
            }
            return fadePanel;
        }

        public void RemoveFadePanel()
        {
            if(fadePanel)
            {
                GameObject.Destroy(fadePanel);
                fadePanel = null;
            }
        }
    }
}
