/*
 * Base for effects driven by an Animator. The object hides itself in Awake and becomes visible
 * when a subclass calls Play with a state name. Each frame it checks whether a non-looping state
 * has run past its end, then destroys or hides the object depending on the serialized delete flag.
 * Subclasses add their own setup through OnAwake, which runs after the object has been hidden.
 */
using UnityEngine;
namespace Valmevia
{
    public abstract class AnimatEffect : MonoBehaviour
    {
        [SerializeField]
        bool delete=false;
        [SerializeField]
        private Animator animator;

        private SpriteRenderer[] spriteRenderer;
        public SpriteRenderer[] SpriteRenderer
        {
            get{
                // Looks up the child renderers on first access and caches the array, so children
                // added later are not included.
                return spriteRenderer = spriteRenderer ?? GetComponentsInChildren<SpriteRenderer>();
            }
        }
        public void SetLayer(int layer)
        {
            for (int i = 0; i < SpriteRenderer.Length; i++)
            {
                SpriteRenderer[i].sortingOrder = layer;
            }
        }


        void Awake()
        {
            // Overwrites any Animator assigned in the inspector with the one on this object; when
            // there is none the field is null, Play logs an error and Update returns early.
            animator = GetComponent<Animator>();
            // Hidden before OnAwake runs, so an override can turn it back on, as FrameEffect does.
            gameObject.SetActive(false);
            OnAwake();
        }

        protected virtual void Play(string AniName)
        {
            if (animator == null)
            {
                Debug.LogErrorFormat("Animator Is Null");
                return;
            }
            gameObject.SetActive(true);
            animator.Play(AniName);
        }
        protected virtual void OnAwake() { }
        protected void Update()
        {
            if (animator == null)
                return;
            var info = animator.GetCurrentAnimatorStateInfo(0);
            if (!info.loop)
            {
                // For a non-looping state normalizedTime keeps growing past 1 once the clip has
                // played through; 1.2 means it ended a fifth of a length ago.
                if (info.normalizedTime > 1)
                {
                    if (delete)
                    {
                        DestroyObject(gameObject);
                    }
                    else
                    {
                        gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
