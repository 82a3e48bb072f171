/*
 * Holds every loaded configuration in one singleton, as pools keyed by config type name: one map
 * for pools keyed by int ids and one for pools keyed by int pairs. Initialize or Reload fills them
 * through ConfigParserFactory, and this must happen before the static accessors are used, since
 * they all resolve a pool from typeof(T).Name. A lookup on a missing pool logs and returns a new
 * empty dictionary. As a result, reads give null or false instead of throwing, and writes land in
 * a dictionary that is then dropped.
 */
using System.Collections.Generic;

namespace Valmevia
{
    /// <summary>
    /// 配置池, 一个项目一个池, 可负责刷新/卸载/添加配置并分发配置池给功能模块, 请通过各种只读的 GetXXXXPool() 访问配置池
    /// </summary>
    public sealed class ConfigPool : Singleton<ConfigPool>
    {
        /// <summary>
        /// Outer key is the config type name; inner key is the config id.
        /// </summary>
        private readonly Dictionary<string, Dictionary<int, Config>> datas = new Dictionary<string, Dictionary<int, Config>>();
        private readonly Dictionary<string, Dictionary<KeyValuePair<int, int>, Config>> dkdatas = new Dictionary<string, Dictionary<KeyValuePair<int, int>, Config>>();
        private readonly ConfigParserFactory factory = new ConfigParserFactory();

        public bool Initialize()
        {
            this.factory.ParseBaseConfig(this.datas);
            this.factory.ParseBaseConfig(this.dkdatas);
            return true;
        }

        public bool Reload()
        {
            // Differs from Initialize only in walking every registered parser instead of the base
            // list; existing pools under those names are replaced, not merged.
            this.factory.ParseAllConfig(this.datas);
            this.factory.ParseAllConfig(this.dkdatas);
            return true;
        }

        public void Uninitialize()
        {
            // Inner pools are cleared before the outer maps, so a caller still holding a pool from
            // GetPool sees it empty afterwards.
            foreach (var pool in this.datas.Values)
            {
                pool.Clear();
            }

            this.datas.Clear();
            foreach (var pool in this.dkdatas.Values)
            {
                pool.Clear();
            }

            this.dkdatas.Clear();
        }

        public static Dictionary<int, Config> GetPool<T>() where T : Config
        {
            string name = typeof(T).Name;
            Dictionary<int, Config> group;
            if (!Instance.datas.TryGetValue(name, out group))
            {
                Debuger.LogErrorFormat("找不到指定配置池, 请确认是否已经添加对应解析器 : {0}", name);
                // A fresh dictionary each time and never stored, so adding to it does not create a
                // pool.
                return new Dictionary<int, Config>(0);
            }
            return group;
        }

        public static Dictionary<KeyValuePair<int, int>, Config> GetDKPool<T>() where T : Config
        {
            string name = typeof(T).Name;
            Dictionary<KeyValuePair<int, int>, Config> group;
            if (!Instance.dkdatas.TryGetValue(name, out group))
            {
                Debuger.LogErrorFormat("找不到指定配置池, 请确认是否已经添加对应解析器 : {0}", name);
                return new Dictionary<KeyValuePair<int, int>, Config>(0);
            }
            return group;
        }

        public static Dictionary<int, Config> GetPoolReparse<T>() where T : Config
        {
            string name = typeof(T).Name;
            Dictionary<int, Config> group;
            // Parses only when the pool is absent; an existing pool is returned as it is. If the
            // parser returns null, the error is logged and null is returned.
            if (!Instance.datas.TryGetValue(name, out group))
            {
                group = Instance.factory.Parse(name);
                if (group != null)
                {
                    // Add cannot collide here, since TryGetValue has just found no entry under
                    // this name.
                    Instance.datas.Add(name, group);
                    return group;
                }
                Debuger.LogErrorFormat("重新指定配置池失败, 请确认是否已经添加解析文件 : {0}", name);
            }
            return group;
        }

        public static T GetConfig<T>(int id) where T : Config
        {
            Config cfg;
            // The as cast also gives null when the stored object is not a T, not only when the id
            // is missing.
            return GetPool<T>().TryGetValue(id, out cfg) ? cfg as T : null;
        }

        public static T GetDKConfig<T>(KeyValuePair<int, int> id) where T : Config
        {
            Config cfg;
            return GetDKPool<T>().TryGetValue(id, out cfg) ? cfg as T : null;
        }

        public static void UpdateConfig<T>(T config) where T : Config
        {
            // The indexer inserts or replaces, keyed by the config's own id.
            GetPool<T>()[config.id] = config;
        }

        public static bool Contains<T>(int id) where T : Config
        {
            return GetPool<T>().ContainsKey(id);
        }

        public static bool Contains<T>(KeyValuePair<int, int> id) where T : Config
        {
            return GetDKPool<T>().ContainsKey(id);
        }

        public static T AddConfig<T>(int id) where T : Config, new()
        {
            // Only id is set; other fields keep their defaults, and Add throws if the id already
            // exists in the pool.
            T config = new T() { id = id };
            GetPool<T>().Add(id, config);
            return config;
        }

        public static bool WriteConfig<T>(string configSelector) where T : Config
        {
            // Reads only the header lines of the named file, then passes that reader, or null, to
            // the overload below.
            return WriteConfig<T>(Config.ReadConfigHeader(configSelector));
        }

        /// <summary>
        /// 写配置文件, 暂未支持
        /// </summary>
        public static bool WriteConfig<T>(CSVReader reader) where T : Config
        {
            Debuger.LogError("未支持写文件, TODO");
            return false;
        }
    }
}
