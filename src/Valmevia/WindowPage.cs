/*
 * Base for windows with lazy setup. Open runs OnInit once on first open, activates the object and
 * passes its arguments to OnOpen. Close calls OnClose only while Active is set, then deactivates
 * the object.
 */
using UnityEngine;
namespace Valmevia
{
    internal abstract class WindowPage : MonoBehaviour
    {
        protected bool inited = false;
        protected abstract void OnInit();
        protected abstract void OnOpen(params object[] args);
        protected abstract void OnClose();

        public bool Active
        {
            get;
            private set;
        }


        public void Open(params object[] args)
        {
            if (!inited)
            {
                // The flag is set before OnInit, so an Open called from inside OnInit does not run
                // it again.
                inited = true;
                OnInit();
            }
            if (!gameObject.activeSelf) gameObject.SetActive(true);
            Active = true;
            OnOpen(args);
        }
        public void Close()
        {
            if (Active)
            {
                OnClose();
                Active = false;
            }
            if (gameObject.activeSelf)gameObject.SetActive(false);
        }
    }
}
