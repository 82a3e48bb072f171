/*
 * Slides a UI element between two anchored positions with DOTween. The base class's Awake calls
 * the OnAwake hook, which caches the RectTransform. Play then tweens toward endVector3 and Close
 * back to startVector3, each over animatTime seconds.
 */
using DG.Tweening;
using UnityEngine;

namespace CaltaLia
{
    public abstract class UIAnimat : MonoBehaviour
    {
        public float animatTime;

        private void Awake()
        {
            OnAwake();
        }

        protected virtual void OnAwake()
        {

        }
    }

    public class UIPanelAnimat : UIAnimat, UIAnimatInterface
    {
        [SerializeField] private Vector2 endVector3;
        private RectTransform rectTransform;

        [SerializeField] private Vector2 startVector3;

        /// <summary>
        /// Flips as soon as Play or Close is called, not when the tween finishes, so it reports the
        /// last requested direction.
        /// </summary>
        private bool played = false;

        public bool Played
        {
            get { return played; }
            set { played = value; }
        }

        protected override void OnAwake()
        {
            rectTransform = GetComponent<RectTransform>();
        }

        public void Play(TweenCallback endCallback)
        {
            played = true;
            if(endCallback != null)
                rectTransform.DOAnchorPos(endVector3, animatTime).OnComplete(endCallback);
            else
                rectTransform.DOAnchorPos(endVector3, animatTime);
        }

        public void Close(TweenCallback endCallback)
        {
            played = false;
            if(endCallback != null)
                rectTransform.DOAnchorPos(startVector3, animatTime).OnComplete(endCallback);
            else
                rectTransform.DOAnchorPos(startVector3, animatTime);
        }
    }
}
