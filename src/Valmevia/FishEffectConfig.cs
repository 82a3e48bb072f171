/*
 * Loads the FishEffectConfig table through Config.Parse. Each row gets a name text id, an array of
 * texture paths, one UI texture path and a price.
 */
using System.Collections.Generic;

namespace Valmevia
{
    /// <summary>
    /// 鱼的效果配置
    /// </summary>
    public class FishEffectConfig : Config
    {
        public static readonly string ConfigSelector = "FishEffectConfig";

        /// <summary>
        /// 名称
        /// </summary>
        public int Name;
        
        /// <summary>
        /// 贴图路径
        /// </summary>
        public string[] Res;
        
        /// <summary>
        /// 界面贴图路径
        /// </summary>
        public string UIRes;

        /// <summary>
        /// 价格
        /// </summary>
        public string Price;

        /// <summary>
        /// 解析
        /// </summary>
        public static Dictionary<int, Config> Parser()
        {
            return Parse<FishEffectConfig>(ConfigSelector, (config, reader, values) =>
            {
                config.Name = reader.GetValueByField<int>("Name", values);
                // Res is read as a string array, split by CSVReader, while UIRes stays a single
                // string.
                config.Res = reader.GetValueByField<string[]>("Res", values);
                config.UIRes = reader.GetValueByField<string>("UIRes", values);
                // Price is kept as text; nothing here converts it to a number.
                config.Price = reader.GetValueByField<string>("Price", values);
            });
        }
    }
}
