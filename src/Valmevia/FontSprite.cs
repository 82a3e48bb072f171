/*
 * Turns a string into one sprite on the attached Image by copying, for each character that has a
 * mapping, a block of source pixels into a horizontal strip. Each block is size wide and high and
 * starts at its mapping rect's x and y. Awake must cache the Image before Text is set. Each set
 * frees the strip made by the previous set, which is told apart from other sprites by its name.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace Valmevia
{
    [RequireComponent(typeof(Image))]
    public class FontSprite : MonoBehaviour
    {
        [Serializable]
        public struct Mapping
        {
            public char code;
            public Rect rect;
        }

        public Texture2D source;
        public Mapping[] mappings;

        protected Vector2 size;
        protected Image image;

        protected void Awake()
        {
            image = GetComponent<Image>();
        }

        /// <summary>
        ///  根据文字来得到相应的图集 
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private Sprite GetSprite(string text)
        {
            char[] chars = text.ToCharArray();

            if (chars.Length == 0) return null;

            List<Rect> chs = new List<Rect>();

            for (int i = 0; i < chars.Length; i++)
            {
                // The first mapping whose code matches wins, and characters with no mapping are
                // skipped, so "1x2" with only digits mapped draws two cells.
                for (int j = 0; j < mappings.Length; j++)
                {
                    if (mappings[j].code == chars[i])
                    {
                        chs.Add(mappings[j].rect);
                        break;
                    }
                }
            }

            // No mapped character leaves nothing to draw.
            if (chs.Count == 0) return null;

            int w = (int)size.x;
            int h = (int)size.y;
            // Cells sit side by side: with size 32x40 and two glyphs the strip is 64x40, and the
            // second glyph starts at x 32.
            int tw = w * chs.Count; //总宽度
            Texture2D tempTexture = new Texture2D(tw, h);

            for (int i = 0; i < chs.Count; i++)
            {
                int posX = i * w;
                Rect r = chs[i];
                // source must be readable for GetPixels, and each block must lie inside it.
                Color[] colors = source.GetPixels((int)r.x, (int)r.y, w, h);
                tempTexture.SetPixels(posX, 0, w, h, colors);
            }

            tempTexture.Apply();

            Sprite tempSprite = Sprite.Create(tempTexture,
                                   new Rect(0, 0, tempTexture.width, tempTexture.height),
                                   Vector2.one * 0.5f);

            // The Text setter destroys only sprites with this name.
            tempSprite.name = "temp";
            return tempSprite;
        }

        public string Text
        {
            set
            {
                // The glyph sprite made by the last set is freed with its texture.
                if (image.sprite != null && image.sprite.name == "temp") { Destroy(image.sprite.texture); Destroy(image.sprite); }
                image.sprite = GetSprite(value);
            }
        }
    }
}
