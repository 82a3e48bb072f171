namespace Valmevia
{
    /// <summary>
    /// 速率来源正负
    /// </summary>
    public enum SpeedType
    {
        /// <summary>
        /// None is zero and means the speed is unaffected.
        /// </summary>
        None,
        /// <summary>
        /// 提升速度
        /// </summary>
        Up,
        /// <summary>
        /// 降低速度
        /// </summary>
        Down,

    }
}
