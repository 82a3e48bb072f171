/*
 * A two-button prompt driven by remote keys. Left and right move index between the Left button
 * (0), whose OK runs onClickOK, and the Right button (1), whose OK runs onCancel. Open turns off
 * GameInput and focuses the left button, and ShowContent sets the message text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Valmevia
{
    public class PopUpBoxWindow : TVWindow
    {

        /// <summary>
        /// 左按钮
        /// </summary>
        public Action onClickOK;

        /// <summary>
        /// 右按钮
        /// </summary>
        public Action onCancel;

        /// <summary>
        /// 文本内容
        /// </summary>
        private Text contenText;

        /// <summary>
        /// 按钮位置
        /// </summary>
        private RectTransform[] btnSelecTransform = new RectTransform[2];


        private Image selectImage;
        /// <summary>
        /// 索引
        /// </summary>
        private int index = 1;

        /// <summary>
        /// 是否关闭
        /// </summary>
        public bool isClose = true;
        protected override void OnAwake()
        {
            btnSelecTransform[0] = transform.Find("Left").GetComponent<RectTransform>();
            btnSelecTransform[1] = transform.Find("Right").GetComponent<RectTransform>();
            contenText = transform.Find("Content").GetComponent<Text>();
            // The focus frame is a prefab instance parented to this dialog. It is enabled by the
            // first ShowImage call.
            GameObject obj = UnityEngine.Object.Instantiate(Singleton<ResourcesManager>.Instance.GetResource<GameObject>("SelectItem", "UI/UIWidget/"));

            obj.transform.SetParent(transform,false);
            selectImage = obj.GetComponent<Image>();
        }

        public override void Open(params object[] args)
        {
            ShowImage(0);
            // Moves focus to the left button: from the start value 1 the index drops to 0, and a
            // repeat opening clamps it at 0.
            OnClickLeft();
            MonoSingleton<GameInput>.Instance.enabled = false;
            base.Open(args);
        }


        /// <summary>
        /// 显示内容
        /// </summary>
        public void ShowContent(string str)
        {
            contenText.text = str;
        }

        /// <summary>
        /// 显示位置
        /// </summary>
        private void ShowImage(int idx)
        {
            // Only the upper bound is checked, because both key handlers clamp index to 0 or 1
            // first.
            if (idx > btnSelecTransform.Length - 1)
            {
                return;
            }
            else
            {
                RectTransform rect = btnSelecTransform[idx];
                if (selectImage != null)
                {
                    selectImage.enabled = true;
                    selectImage.rectTransform.position = rect.position;
                    // The frame is sized kSelectSize wider and taller than the button it marks.
                    selectImage.rectTransform.sizeDelta = new Vector2(rect.sizeDelta.x + kSelectSize, rect.sizeDelta.y + kSelectSize);

                }
            }
        }

        /// <summary>
        /// Left empty, so the base escape handling is skipped while the prompt is up.
        /// </summary>
        protected override void OnClickEsp()
        {
        }

        protected override void OnClickUp()
        {
            base.OnClickUp();
        }

        protected override void OnClickDown()
        {
            base.OnClickDown();
        }

        protected override void OnClickOK()
        {
            // With isClose set, closing is requested and keyClick cleared before the chosen
            // callback runs. With it cleared, no close is requested here.
            if (isClose)
            {
                keyClick = false;
                Close(true);
            }
            if (index == 0)
            {
                if (onClickOK != null)
                {
                    onClickOK();
                }
            }
            else if (index == 1)
            {
                if (onCancel != null)
                {
                    onCancel();
                }
            }
            base.OnClickOK();
        }

        protected override void OnClickLeft()
        {
            index--;
            if (index <= 0)
            {
                index = 0;
            }

            ShowImage(index);
            base.OnClickLeft();
        }

        protected override void OnClickRight()
        {
            index++;
            // Clamped to 1, the last button.
            if (index >= btnSelecTransform.Length - 1)
            {
                index = btnSelecTransform.Length - 1;
            }
            ShowImage(index);
            base.OnClickRight();
        }
    }
}
