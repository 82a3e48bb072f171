/*
 * A singleton that loads Unity Resources and caches them. Initialize makes sure the persistent
 * directory exists. LoadText reads a TextAsset under Resources/Config, unloads it right away, and
 * returns empty text when it is missing. GetResource caches loaded assets under path + name until
 * UnloadResource or Release.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Valmevia;

namespace Valmevia
{
    public class ResourcesManager : Singleton<ResourcesManager>
    {
        /// <summary>
        /// The cache is static, so it is shared beyond the singleton instance and outlives any one
        /// instance.
        /// </summary>
        private static readonly Dictionary<string, UnityEngine.Object> cache = new Dictionary<string, UnityEngine.Object>();

        #region
        public bool Initialize()
        {
            // 创建目录更新目录
            ResourcesProperties.CreatePersistentPath();
            return true;
        }
        #endregion

        /// <summary>
        /// 从Resources/Config里 读取的方法
        /// </summary>
        public string LoadText(string fileName)
        {
            // load asset
            var request = Resources.Load<TextAsset>("Config/" + fileName);
            if (request == null)
            {
                Debug.Log("文件不存在");
                return string.Empty;
            }

            // return asset bytes
            string buffer = request.text;
            // Only the string is kept, so the TextAsset is released at once instead of staying
            // loaded.
            Resources.UnloadAsset(request);
            return buffer;
        }

        /// <summary>
        /// Resources.Load of path + name, kept in the cache under that path until unloaded.
        /// </summary>
        public T GetResource<T>(string name, string path) where T : UnityEngine.Object
        {
            UnityEngine.Object asset;
            // Unity's == treats destroyed objects as null, so a cached entry whose asset was
            // destroyed is loaded again.
            if (!cache.TryGetValue(path + name, out asset) || asset == null)
            {
                asset = Resources.Load<T>(path + name);
                if (asset != null)
                    cache[path + name] = asset;
            }
            // The as cast yields null when the cached asset under this key is not a T, for example
            // one loaded earlier under the same key as a different type.
            return asset as T;
        }

        /// <summary>
        /// 释放资源缓冲
        /// </summary>
        public void UnloadResource(string name)
        {
            UnityEngine.Object asset;
            // name must be the same path + name string used in GetResource. This only forgets the
            // entry and does not unload the asset.
            if(cache.TryGetValue(name, out asset))
                cache.Remove(name);
        }

        /// <summary>
        /// 释放全部缓冲
        /// </summary>
        public void Release()
        {
            // Every cached asset goes through Resources.UnloadAsset before the dictionary is
            // emptied.
            foreach (var asset in cache.Values)
                Resources.UnloadAsset(asset);

            cache.Clear();
        }
    }
}
