/*
 * Self-destroying UI effect. On Awake it finds an Animator on this object or its children and sets
 * every child sprite to the effect sorting order. Each frame it destroys the whole object once the
 * current state has played past its end.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Valmevia
{
    public class UIArtEffect : MonoBehaviour
    {
        private Animator animator;
        private void Awake()
        {
            animator = GetComponent<Animator>();
            if (animator == null)
                animator = transform.GetComponentInChildren<Animator>();
            // Every sprite under this object is forced to the sorting order RenderLayer.EffectLayer.
            List<SpriteRenderer> renders = new List<SpriteRenderer>(GetComponentsInChildren<SpriteRenderer>());
            for (int i = 0; i < transform.childCount; i++)
            {
                renders.AddRange(new List<SpriteRenderer>(transform.GetChild(i).GetComponentsInChildren<SpriteRenderer>()));
            }
            for (int i = 0; i < renders.Count; i++)
            {
                renders[i].sortingOrder = RenderLayer.EffectLayer;
            }
        }
        private void Update()
        {
            if(animator == null)
            {
                return;
            }
            var state = animator.GetCurrentAnimatorStateInfo(0);
            // There is no loop check here, so even a looping state is destroyed after its first
            // cycle.
            if (state.normalizedTime > 1)
            {
                Destroy(this.gameObject);
            }
        }
    }
}
