/*
 * AnimatEffect that plays the animator state named after a MoveEffectType value and draws its
 * sprites at the Moveprompt sorting order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Valmevia
{
    public class MoveEffect:AnimatEffect
    {
        public void PlayEff(MoveEffectType type)
        {
             // The enum member's name must exactly match an animator state name.
             Play(type.ToString());
        }
        protected override void OnAwake()
        {
            List<SpriteRenderer> renders = new List<SpriteRenderer>(GetComponentsInChildren<SpriteRenderer>());
            for (int i = 0; i < renders.Count; i++)
            {
                renders[i].sortingOrder = RenderLayer.Moveprompt;
            }
        }
    }
}
