/*
 * Provides one shared parent transform for singleton objects, created on first access and kept
 * across scene loads.
 */
using UnityEngine;
namespace Valmevia
{
    /// <summary>
    /// 保证场景中只有一个实例
    /// </summary>
    internal static class MonoSingletonInternal
    {
        public const string MountNodeName = "MonoSingleton";
        public static Transform mountParentTrans = null;
        public static Transform DontDestroyOnLoadParent
        {
            get
            {
                // Unity's overloaded null check also treats a destroyed object as null, so a new
                // node is created if the old one was destroyed.
                if (mountParentTrans == null)
                {
                    var tempGo = new GameObject(MountNodeName);
                    mountParentTrans = tempGo.transform;
                    Object.DontDestroyOnLoad(tempGo);
                }
                return mountParentTrans;
            }
        }
    }
}
