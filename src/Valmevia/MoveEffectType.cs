/// <summary>
/// 移动体效果类型
/// </summary>
namespace Valmevia
{
    /// <summary>
    /// The Effect variants play an appearing effect, and the plain colors show the color without
    /// one.
    /// </summary>
    public enum MoveEffectType
    {
        Idle = 0,                       //无效果
        WhiteEffect = 1,                //白 出现
        White = 2,                      //白 无变身
        Red = 3,                        //红 无变身
        RedEffect = 4,                  //红 出现
    }
}
