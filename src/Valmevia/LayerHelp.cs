/*
 * Integer constants: LayerHelp holds Unity layer indices and RenderLayer holds sprite sorting
 * orders used by the effect classes.
 */
namespace Valmevia
{
    internal class LayerHelp
    {
        public const int Default = 0;
        /// <summary>
        /// 用于特效和声音等忽略射线检测
        /// </summary>
        public const int TransparentFx = 1;
        public const int UI = 5;
        public const int Player = 8;
    }

    public class RenderLayer
    {
        public const int Block = 1;
        public const int MapLayer = 2;
        public const int Decorate = 3;
        public const int Box = 7;
        /// <summary>
        /// Sorting order given to MoveEffect sprites, just below EntityLayer at 6.
        /// </summary>
        public const int Moveprompt = 5;
        public const int EntityLayer = 6;
        public const int Coffin = 7;
        public const int EffectLayer = 60;
        public const int DropLayer = 70;
        public const int TextSpriteLayer = 99;
        public const int TextLayer = 100;
    }
}
