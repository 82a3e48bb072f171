/*
 * Base for UI items with a one-time OnInit and a cooldown display. SetValue shows a child image
 * named CDMask and tweens its fill from full to empty over the given seconds. When the tween
 * completes, the mask is hidden and coolingDown is cleared.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Valmevia
{
    public abstract class WindowItem : MonoBehaviour
    {
        bool inited = false;
        protected abstract void OnInit();

        protected Image cdMaskImage;

        protected Image CdMaskImage
        {
            get
            {
                // Finds the CDMask child on first access and caches the Image.
                return cdMaskImage ?? (cdMaskImage = transform.Find("CDMask").GetComponent<Image>());
            }
        }

        public void Init()
        {
            if (!inited)
            {
                OnInit();
                inited = true;
            }
        }

        public bool coolingDown = false;

        public virtual void SetValue(float value)
        {
            if (CdMaskImage == null)
            {
                Debuger.LogError("cd img is null");
                return;
            }
            coolingDown = true;
            CdMaskImage.gameObject.SetActive(true);
            CdMaskImage.fillAmount = 1;

            // With value 3 the mask drains from full to empty over 3 seconds, then OnCoolingDown
            // runs.
            CdMaskImage.DOFillAmount(0, value).OnComplete(OnCoolingDown);
        }

        public virtual void OnCoolingDown()
        {
            coolingDown = false;
            CdMaskImage.gameObject.SetActive(false);
        }



    }
}
