/*
 * Loads the FishDebrisConfig table through the shared row parser, giving each row a fish id and a
 * piece count.
 */
using System.Collections.Generic;

namespace Valmevia
{
    /// <summary>
    /// 鱼解体成碎片的配置
    /// </summary>
    public class FishDebrisConfig : Config
    {
        public static readonly string ConfigSelector = "FishDebrisConfig";

        /// <summary>
        /// 鱼的ID
        /// </summary>
        public int FishID;

        /// <summary>
        /// 产生碎片的数量
        /// </summary>
        public int Num;

        /// <summary>
        /// 解析
        /// </summary>
        public static Dictionary<int, Config> Parser()
        {
            return Parse<FishDebrisConfig>(ConfigSelector, (config, reader, values) =>
            {
                // Both columns are read as ints; the FishID value is stored as-is, and nothing
                // here looks it up in the FishConfig pool.
                config.FishID = reader.GetValueByField<int>("FishID", values);
                config.Num = reader.GetValueByField<int>("Num", values);
            });
        }
    }
}
