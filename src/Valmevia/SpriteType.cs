/*
 * Lists ten image resource categories with Nono as zero; the enum is marked Serializable.
 */
using System;

/// <summary>
/// 图片资源类型
/// </summary>
namespace Valmevia
{
    [Serializable]
    public enum SpriteType
    {
        Nono = 0,
        Base,
        Brick,
        Common,
        Fight,
        Hole,
        King,
        Main,
        Mud,
        Icon,
    }
}
