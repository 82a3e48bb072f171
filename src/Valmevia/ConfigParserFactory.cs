/*
 * Maps config type names to their static parser delegates and fills ConfigPool's dictionaries from
 * them. The key is typeof(T).Name, the same key ConfigPool looks up, so a config class is found
 * only if it is registered here under its own type name. ParseBaseConfig loads the names listed in
 * baseParsers, and ParseAllConfig reruns every registered parser. Both store results by name,
 * replacing any earlier pool. An unregistered name yields a new empty dictionary rather than null.
 */
using System.Collections.Generic;

namespace Valmevia
{
    internal class ConfigParserFactory
    {
        /// <summary>
        /// Keys are type names, not file names; each Parser reads the file named by its own
        /// ConfigSelector.
        /// </summary>
        private static readonly Dictionary<string, ConfigParser> parsers = new Dictionary<string, ConfigParser>()
        {
            {typeof(LanguageConfig).Name, LanguageConfig.Parser},
            {typeof(FishConfig).Name, FishConfig.Parser},
            {typeof(LevelConfig).Name, LevelConfig.Parser},
            {typeof(GlobalConfig).Name, GlobalConfig.Parser},
            {typeof(FoodConfig).Name, FoodConfig.Parser},
            {typeof(FishDebrisConfig).Name, FishDebrisConfig.Parser},
            {typeof(FishEffectConfig).Name, FishEffectConfig.Parser},
        };

        /// <summary>
        /// No pair-keyed parsers are registered, so DKParse and both pair-keyed fill methods
        /// produce only empty results.
        /// </summary>
        private static readonly Dictionary<string, DKConfigParser> dkparsers = new Dictionary<string, DKConfigParser>()
        {
        };

        /// <summary>
        /// 通用配置池名称(默认加载)
        /// </summary>
        private static readonly List<string> baseParsers = new List<string>()
        {
            typeof(LanguageConfig).Name,
            typeof(FishConfig).Name,
            typeof(LevelConfig).Name,
            typeof(GlobalConfig).Name,
            typeof(FoodConfig).Name,
            typeof(FishDebrisConfig).Name,
            typeof(FishEffectConfig).Name,
        };

        /// <summary>
        /// Empty, so the pair-keyed ParseBaseConfig adds no pools.
        /// </summary>
        private static readonly List<string> baseDkParsers = new List<string>()
        {
        };

        public int GetConfigCount()
        {
            return parsers.Count;
        }

        public int GetDKConfigCount()
        {
            return dkparsers.Count;
        }

        public Dictionary<int, Config> Parse(System.Type type)
        {
            // Looks up by Type.Name, the short name without namespace, matching the keys above.
            return Parse(type.Name);
        }

        /// <summary>
        /// Passes through whatever the parser returns, including null when its file cannot be read;
        /// only an unregistered name gives an empty dictionary.
        /// </summary>
        public Dictionary<int, Config> Parse(string configName)
        {
            ConfigParser parser;
            if (!parsers.TryGetValue(configName, out parser))
            {
                return new Dictionary<int, Config>();
            }
            return parser();
        }

        public Dictionary<KeyValuePair<int, int>, Config> DKParse(string configName)
        {
            DKConfigParser parser;
            if (!dkparsers.TryGetValue(configName, out parser))
            {
                return new Dictionary<KeyValuePair<int, int>, Config>();
            }
            return parser();
        }

        public void ParseBaseConfig(Dictionary<string, Dictionary<int, Config>> group)
        {
            for (int i = 0; i < baseParsers.Count; ++i)
            {
                var configName = baseParsers[i];
                // The indexer overwrites, so calling Initialize again replaces the pools instead
                // of throwing. Null from a failed read becomes an empty pool, as in ParseAllConfig.
                group[configName] = Parse(configName) ?? new Dictionary<int, Config>();
            }
        }

        public void ParseBaseConfig(Dictionary<string, Dictionary<KeyValuePair<int, int>, Config>> group)
        {
            for (int i = 0; i < baseDkParsers.Count; ++i)
            {
                var configName = baseDkParsers[i];
                group[configName] = DKParse(configName);
            }
        }

        public void ParseAllConfig(Dictionary<string, Dictionary<int, Config>> group)
        {
            // Walks the registry rather than baseParsers, so every registered type is reparsed.
            // Here both lists hold the same seven names.
            foreach (var cfg in parsers)
            {
                group[cfg.Key] = cfg.Value() ?? new Dictionary<int, Config>();
            }
        }

        public void ParseAllConfig(Dictionary<string, Dictionary<KeyValuePair<int, int>, Config>> group)
        {
            foreach (var cfg in dkparsers)
            {
                group[cfg.Key] = cfg.Value() ?? new Dictionary<KeyValuePair<int, int>, Config>();
            }
        }
    }
}
