/*
 * AnimatEffect variant that shows itself again right after Awake hides it.
 */
using UnityEngine;

namespace Valmevia
{
    public class FrameEffect : AnimatEffect
    {
        
        protected override void OnAwake()
        {
            gameObject.SetActive(true);
        }
    }



}
