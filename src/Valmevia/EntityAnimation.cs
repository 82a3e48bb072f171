/*
 * Lists six entity animation actions, numbered zero to five in declaration order.
 */
using UnityEngine;

namespace Valmevia
{
    /// <summary>
    /// 动画动作
    /// </summary>
    public enum EntityAnimation
    {
        Attack,
        Attack_1,
        Death,
        Rotate,
        Stand,
        Walk,
    }
}
