/*
 * Parses the FoodConfig table into one config per row of food spawning settings. These include a
 * count, texture names, an update interval, a minimum count and spacing, and an area bounded by
 * Top, Left, Bottom and Right. Each value comes from the column with the field's name, read
 * through the shared Config.Parse row loop.
 */
using System.Collections.Generic;

namespace Valmevia
{
    /// <summary>
    /// 食物配置
    /// </summary>
    public class FoodConfig : Config
    {
        public static readonly string ConfigSelector = "FoodConfig";

        /// <summary>
        /// 有效的食物个数
        /// </summary>
        public int FoodCount;

        /// <summary>
        /// 贴图名
        /// </summary>
        public string[] ResName;

        /// <summary>
        /// 更新时间间隔
        /// </summary>
        public float UpdateTime;

        /// <summary>
        /// 食物最低个数
        /// </summary>
        public int MinNum;

        /// <summary>
        /// 最低的食物距离
        /// </summary>
        public float Distance;

        /// <summary>
        /// 食物的Y轴的范围
        /// </summary>
        public float Top;

        /// <summary>
        /// 食物的X轴的范围
        /// </summary>
        public float Left;

        /// <summary>
        /// 食物的Y轴的范围
        /// </summary>
        public float Bottom;

        /// <summary>
        /// 食物的X轴的范围
        /// </summary>
        public float Right;

        /// <summary>
        /// 解析
        /// </summary>
        public static Dictionary<int, Config> Parser()
        {
            return Parse<FoodConfig>(ConfigSelector, (config, reader, values) =>
            {
                // FoodCount and MinNum are read as ints, ResName as a string array, and the
                // remaining columns as floats.
                config.FoodCount = reader.GetValueByField<int>("FoodCount", values);
                config.ResName = reader.GetValueByField<string[]>("ResName", values);
                config.UpdateTime = reader.GetValueByField<float>("UpdateTime", values);
                config.MinNum = reader.GetValueByField<int>("MinNum", values);
                config.Distance = reader.GetValueByField<float>("Distance", values);
                config.Top = reader.GetValueByField<float>("Top", values);
                config.Left = reader.GetValueByField<float>("Left", values);
                // Right is read before Bottom here; each call names its own column, so each field
                // is set from the matching column.
                config.Right = reader.GetValueByField<float>("Right", values);
                config.Bottom = reader.GetValueByField<float>("Bottom", values);
            });
        }
    }
}
