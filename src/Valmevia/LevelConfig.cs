/*
 * Loads the LevelConfig table, giving each level row, keyed by its id, the score it requires.
 */
using System.Collections.Generic;

namespace Valmevia
{
    /// <summary>
    /// 关卡配置
    /// </summary>
    public class LevelConfig : Config
    {
        public static readonly string ConfigSelector = "LevelConfig";
        
        /// <summary>
        /// 需要分数
        /// </summary>
        public int Score;

        /// <summary>
        /// 解析
        /// </summary>
        public static Dictionary<int, Config> Parser()
        {
            return Parse<LevelConfig>(ConfigSelector, (config, reader, values) =>
            {
                // Score is the only column read beyond the shared ID, NameID and DescID.
                config.Score = reader.GetValueByField<int>("Score", values);
            });
        }
    }
}
