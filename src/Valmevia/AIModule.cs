/// <summary>
/// AI枚举值和常量
/// </summary>
namespace Valmevia
{
    /// <summary>
    /// AI状态
    /// </summary>
    public enum AIStat
    {
        /// <summary>
        /// None is the default, zero-valued state.
        /// </summary>
        None = 0,
        Patrol,
        Attack,
    }

    /// <summary>
    /// Event name raised when the AI state changes.
    /// </summary>
    public static class AIModuleEvent
    {
        /// <summary>
        /// 状态改变
        /// </summary>
        public const string OnChange = "OnChange";
    }
}
