/*
 * Base panel: Open activates the game object, ignoring its arguments, and Close deactivates it;
 * both are overridable.
 */
using DG.Tweening;
using UnityEngine;
using CaltaLia;

namespace Valmevia
{
    public class UIPanel : MonoBehaviour
    {
        public virtual void Open(params object[] args)
        {
            gameObject.SetActive(true);
        }

        public virtual void Close()
        {
            gameObject.SetActive(false);
        }
    }
}
