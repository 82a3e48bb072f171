/// <summary>
/// 血量变更状态码
/// </summary>
namespace Valmevia
{
    /// <summary>
    /// Most codes are single bits, but Miss (0x7) equals Cure|Damage|Critical and Immune (0x9)
    /// equals Cure|Parry. Test those two by equality, not by bit masks.
    /// </summary>
    public enum HealthChangeCode
    {
        None = 0,
        /// <summary>
        /// 治疗
        /// </summary>
        Cure = 0x1,
        /// <summary>
        /// 伤害
        /// </summary>
        Damage = 0x2,
        /// <summary>
        /// 暴击
        /// </summary>
        Critical = 0x4,

        /// <summary>
        /// MISS
        /// </summary>
        Miss = 0x7,
        /// <summary>
        /// 招架
        /// </summary>
        Parry = 0x8,
        /// <summary>
        /// 免疫
        /// </summary>
        Immune = 0x9,
        /// <summary>
        /// 吸收
        /// </summary>
        Absorbs = 0x10,
        /// <summary>
        /// 抵抗
        /// </summary>
        DamageResistance = 0x20,
    }
}
