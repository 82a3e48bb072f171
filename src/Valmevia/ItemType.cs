/// <summary>
/// 物体类型
/// </summary>
namespace Valmevia
{
    public enum ItemType
    {
        /// <summary>
        /// Explicit values keep these ids stable across reordering.
        /// </summary>
        Fish = 0,                //角色
        Effect = 1,    //场景效果
        BtnStart = 2,             //按钮起点
    }
}
