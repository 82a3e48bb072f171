/*
 * Lists four monster states, with Idle as zero and the rest following.
 */
namespace Valmevia
{
    /// <summary>
    /// 怪物状态
    /// </summary>
    public enum FishStat
    {
        Idle = 0,
        Attack,
        Rotate,
        Move,
    }
}
