using UnityEngine;

namespace Valmevia
{
    /// <summary>
    /// One manager object per T, made on first use under the shared root that survives scene loads.
    /// Release destroys it and forgets it, so the next Instance builds a fresh one.
    /// </summary>
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        private static T instance = null;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject(typeof(T).Name);
                    go.transform.SetParent(MonoSingletonInternal.DontDestroyOnLoadParent, false);
                    instance = go.AddComponent<T>();
                    instance.Initialize();
                }
                return instance;
            }
        }

        public static T GetSingleton()
        {
            return Instance;
        }

        public virtual void Initialize()
        {
        }

        public virtual void Release()
        {
            if (instance == this)
            {
                instance = null;
            }
            Destroy(gameObject);
        }
    }
}
