using System.Collections.Generic;

namespace Valmevia
{
    /// <summary>
    /// 鱼配置
    /// </summary>
    public class FishConfig : Config
    {
        /// <summary>
        /// Used as both the file name for loading and the table's identity.
        /// </summary>
        public static readonly string ConfigSelector = "FishConfig";

        /// <summary>
        /// 贴图路径
        /// </summary>
        public string[] Res;

        /// <summary>
        /// 缩放范围
        /// </summary>
        public float[] Scale;

        /// <summary>
        /// 移动速度范围
        /// </summary>
        public float[] Speed;

        /// <summary>
        /// 攻击范围
        /// </summary>
        public float AtkRang;

        /// <summary>
        /// 搜索时间
        /// </summary>
        public float SearchTime;

        /// <summary>
        /// 追踪时间
        /// </summary>
        public float ChaseTime;

        /// <summary>
        /// 加速度（摩托方向）
        /// </summary>
        public float AddSpeed;

        /// <summary>
        /// 加速后的特效
        /// </summary>
        public string[] HangoverEffect;

        /// <summary>
        /// 后退的距离（puff方向）
        /// </summary>
        public float BackDistance;

        /// <summary>
        /// 后退的时间（puff方向）
        /// </summary>
        public float BackTime;

        /// <summary>
        /// 名称
        /// </summary>
        public int Name;

        /// <summary>
        /// 展示用的相机名
        /// </summary>
        public string CameraName;

        /// <summary>
        /// 买鱼展示用的相机名
        /// </summary>
        public string SettlementCameraName;

        /// <summary>
        /// 价格
        /// </summary>
        public string Price;

        /// <summary>
        /// 解析
        /// </summary>
        public static Dictionary<int, Config> Parser()
        {
            // Each column name must match a header field in FishConfig.
            return Parse<FishConfig>(ConfigSelector, (config, reader, values) =>
            {
                // Array columns are split by CSVReader, not by Config's '|' or ':' constants.
                config.Res = reader.GetValueByField<string[]>("Res", values);
                // One value per level, as Fish indexes it by Level - 1; nothing here checks the
                // length.
                config.Scale = reader.GetValueByField<float[]>("Scale", values);
                config.Speed = reader.GetValueByField<float[]>("Speed", values);
                config.AtkRang = reader.GetValueByField<float>("AtkRang", values);
                config.SearchTime = reader.GetValueByField<float>("SearchTime", values);
                config.ChaseTime = reader.GetValueByField<float>("ChaseTime", values);
                config.AddSpeed = reader.GetValueByField<float>("AddSpeed", values);
                config.HangoverEffect = reader.GetValueByField<string[]>("HangoverEffect", values);
                config.BackDistance = reader.GetValueByField<float>("BackDistance", values);
                config.BackTime = reader.GetValueByField<float>("BackTime", values);
                // A separate int column from the base nameID.
                config.Name = reader.GetValueByField<int>("Name", values);
                config.CameraName = reader.GetValueByField<string>("CameraName", values);
                config.SettlementCameraName = reader.GetValueByField<string>("SettlementCameraName", values);
                // Kept as the raw string; it is not parsed into a number here.
                config.Price = reader.GetValueByField<string>("Price", values);
            });
        }
    }
}
