/*
 * Moves this object to local position (500, 500, 0) once, when Unity calls Awake.
 */
using UnityEngine;

namespace Valmevia
{
    /// <summary>
    /// 偏移500 500 否则无法显示
    /// </summary>
    class UIPosOffset : MonoBehaviour
    {
        private void Awake()
        {
            transform.localPosition = new Vector3(500, 500);
        }
    }
}
