namespace Valmevia
{
    /// <summary>
    /// 阵营
    /// </summary>
    public enum Camp
    {
        /// <summary>
        /// Explicit values keep the side ids stable if members are reordered.
        /// </summary>
        Player = 0,         //玩家
        Monster = 1,     //怪物
    }
}
