/*
 * Plays a fish's animations. At Awake it finds an Animator among its children, and each action
 * sets the trigger named by an EntityAnimation value, with Idle using Stand and Move using Walk.
 * Without an Animator every call does nothing.
 */
using UnityEngine;


namespace Valmevia
{
    public class PlayerController : MonoBehaviour
    {
        private Animator animator;
        void Awake()
        {
            animator = GetComponentInChildren<Animator>();
        }

        [ContextMenu("Attack")]
        public void Attack()
        {
            if (animator != null)
            {
                animator.SetTrigger(EntityAnimation.Attack.ToString());
            }
        }

        public void Death()
        {
            if (animator != null)
            {
                animator.SetTrigger(EntityAnimation.Death.ToString());
            }
        }

        [ContextMenu("Idle")]
        public void Idle()
        {
            if (animator != null)
            {
                animator.SetTrigger(EntityAnimation.Stand.ToString());
            }
        }

        public void Move()
        {
            if (animator != null)
            {
                animator.SetTrigger(EntityAnimation.Walk.ToString());
            }
        }

        public void Rotate()
        {
            if (animator != null)
            {
                animator.SetTrigger(EntityAnimation.Rotate.ToString());
            }
        }

        /// <summary>
        /// Always returns true.
        /// </summary>
        public bool ChangeStat()
        {
            return true;
        }
    }
}
