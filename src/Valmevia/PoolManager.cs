/*
 * Keeps one named SpawnPool per key, each on its own child object under this manager.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Valmevia
{
/// <summary>
/// 对象池管理器
/// </summary>
public class PoolManager : MonoSingleton<PoolManager>
{

    private readonly Dictionary<string,SpawnPool> cachePool = new Dictionary<string, SpawnPool>();

    /// <summary>
    /// 创建对象池
    /// </summary>
    /// <returns></returns>
    private SpawnPool CreatePool(string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(transform);

       return go.AddComponent<SpawnPool>();
    }

    /// <summary>
    /// The pool is created and cached on first use, so every later call with the same name returns
    /// the same instance.
    /// </summary>
    public SpawnPool GetPool(string name)
    {
        SpawnPool pool;
        if(!cachePool.TryGetValue(name,out pool))
        {
            pool = CreatePool(name);
            cachePool.Add(name, pool);
        }
        return pool;
    }

    /// <summary>
    /// 释放单个对象池
    /// </summary>
    /// <param name="name"></param>
    public void Release(string name)
    {
        // Empties the named pool but keeps it cached for reuse; unknown names are ignored.
        SpawnPool pool;
        if (cachePool.TryGetValue(name, out pool))
             pool.Release();
    }
    /// <summary>
    /// 释放所有对象池
    /// </summary>
    public override void  Release()
    {
        // Every pool is emptied and destroyed, then the cache is cleared, so later GetPool calls
        // build new pools.
        foreach(var pool in cachePool.Values)
        {
            pool.Release();
            GameObject.Destroy(pool);
        }
        cachePool.Clear();
        base.Release();
    }

}
}
