/*
 * Sets a fill image's width in proportion to value over maxValue, for a progress or health bar;
 * Awake only logs when an image is missing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Valmevia
{
    /// <summary>
    /// android 进度或者血条
    /// </summary>
    class SliderBar : MonoBehaviour
    {
        [SerializeField] Image backGround;
        [SerializeField] int maxValue=1;
        [SerializeField] int minValue=0;
        [SerializeField] float fillMaxValue;
        [SerializeField] Image fillImage;
        void Awake()
        {
            if (backGround == null || fillImage == null)
            {
                Debug.Log("图片不能为空");
            }

        }
        /// <summary>
        /// 设置值 
        /// </summary>
        /// <param name="value">0~1</param>
        public void SetValue(float value)
        {
            // Values above maxValue are ignored and the previous width stays.
            if (value > maxValue)
            {
                return;
            }
            var ratio = value / maxValue;
            // For example, maxValue 1, fillMaxValue 200 and value 0.25 give width 50, with the
            // current height kept.
            fillImage.rectTransform.sizeDelta = new Vector2(ratio*fillMaxValue, fillImage.rectTransform.rect.height);
        }
    }
}
