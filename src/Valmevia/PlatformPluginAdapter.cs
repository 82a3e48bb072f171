/*
 * Lazily creates a persistent GameObject whose Awake registers the adapter as the single instance
 * and adds a TVPlatformPlugin to the same object.
 */
using Game.Entry;
using LitJson;
using UnityEngine;

namespace Valmevia
{
    public class PlatformPluginAdapter : MonoBehaviour
    {
        private static PlatformPluginAdapter adapter = null;
        public static PlatformPluginAdapter Get()
        {
            if (adapter == null)
            {
                GameObject pluginObj = new GameObject("PlatformPlugin");
                // AddComponent runs Awake at once on an active object, which assigns adapter
                // before Get returns it.
                pluginObj.AddComponent<PlatformPluginAdapter>();
                DontDestroyOnLoad(pluginObj);
            }
            return adapter;
        }
        private void Awake()
        {
            if (adapter != null && adapter != this)
            {
                Destroy(this);
                return;
            }
            adapter = this;
            gameObject.AddComponent(typeof(TVPlatformPlugin));
        }
    }
}
