/*
 * Lists three collision kinds, head, tail and food, numbered zero to two.
 */
namespace Valmevia
{
    /// <summary>
    /// 碰撞类型
    /// </summary>
    public enum TriggerType
    {
        Head = 0,
        Tail = 1,
        Food = 2,
    }
}
