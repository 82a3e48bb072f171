/*
 * Holds GameObjects under string keys so they can be destroyed one at a time, with an optional
 * delay, or all at once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Valmevia
{
/// <summary>
/// 对象池
/// </summary>
public class SpawnPool : MonoBehaviour
{
    public readonly Dictionary<string, GameObject> pools = new Dictionary<string, GameObject>();

    /// <summary>
    /// 添加缓存对象
    /// </summary>
    /// <param name="name"></param>
    /// <param name="go"></param>
    public void AddGo(string name, GameObject go)
    {
        // A duplicate key is only logged; the first object stays registered and the new one is not
        // tracked.
        if (pools.ContainsKey(name))
        {
            Debug.Log("缓存已存在");
        }
        else
        {
            pools.Add(name, go);
        }
    }

    /// <summary>
    /// 释放缓存对象
    /// </summary>
    /// <param name="name"></param>
    /// <param name="time">延迟时间</param>
    public void ReleaseGo(string name, float time = 0f)
    {
        GameObject go;
        if (pools.TryGetValue(name, out go))
        {
            // The key is removed right away even though destruction waits time seconds, so the
            // name can be reused at once.
            Destroy(go, time);
            pools.Remove(name);
        }
    }

    /// <summary>
    /// 释放所有缓存对象
    /// </summary>
    public void Release()
    {
        foreach (var go in pools.Values)
        {
            DestroyImmediate(go);
        }
        pools.Clear();
    }
}
}
