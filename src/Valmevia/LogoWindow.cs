/*
 * Splash screen: on awake the Logo image starts at zero alpha and fades to full over two seconds.
 * When the fade completes, FadeEnd loads the main scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Valmevia
{
    public class LogoWindow : TVWindow
    {

        Image logoImage;

        protected override void OnAwake()
        {
            logoImage = transform.Find("Logo").GetComponent<Image>();
            // logo淡入
            logoImage.color = new Color(255, 255, 255, 0);
            logoImage.DOFade(1, 2).OnComplete(() => FadeEnd()).SetAutoKill();
        }

        void FadeEnd()
        {
            MonoSingleton<LevelManager>.Instance.ChangeScene(SceneId.Main.ToString(), true, false);
        }
    }
}
