/*
 * Loads the GlobalConfig table, whose rows carry game-wide tuning values such as score per food,
 * fish count, timing and a speed-up ratio. Rows are stored in a pool keyed by id through
 * Config.Parse.
 */
using System.Collections.Generic;

namespace Valmevia
{
    /// <summary>
    /// 全局配置
    /// </summary>
    public class GlobalConfig : Config
    {
        public static readonly string ConfigSelector = "GlobalConfig";

        /// <summary>
        /// 每个食物得分
        /// </summary>
        public int EatFood;

        /// <summary>
        /// 刷新规则变化的关卡
        /// </summary>
        public int Level;

        /// <summary>
        /// 刷新鱼的个数值
        /// </summary>
        public int FishCount;

        /// <summary>
        /// 十个鱼出现的秒数
        /// </summary>
        public int Time;

        /// <summary>
        /// 加速的比率
        /// </summary>
        public float SpeedUp;

        /// <summary>
        /// 重生价格
        /// </summary>
        public string RebirthPrice;

        /// <summary>
        /// 解析
        /// </summary>
        public static Dictionary<int, Config> Parser()
        {
            return Parse<GlobalConfig>(ConfigSelector, (config, reader, values) =>
            {
                config.EatFood = reader.GetValueByField<int>("EatFood", values);
                config.Level = reader.GetValueByField<int>("Level", values);
                config.FishCount = reader.GetValueByField<int>("FishCount", values);
                // Time is read as an int, while SpeedUp is a float.
                config.Time = reader.GetValueByField<int>("Time", values);
                config.SpeedUp = reader.GetValueByField<float>("SpeedUp", values);
                // RebirthPrice is kept as raw text, with no numeric conversion here.
                config.RebirthPrice = reader.GetValueByField<string>("RebirthPrice", values);
            });
        }
    }
}
