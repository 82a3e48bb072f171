/*
 * Gives T one lazily created shared object: Instance builds it with new T() on first read and
 * stores it, and HasInstance reports whether that has happened.
 */
namespace Valmevia
{
    public abstract class Singleton<T> where T : class, new()
    {
        private static T instance = default(T);

        public static T Instance
        {
            get
            {
                T inst = instance;
                if (inst == null)
                {
                    inst = new T();
                    instance = inst;
                }
                return inst;
            }
        }

        public static bool HasInstance
        {
            get { return instance != null; }
        }

        protected Singleton() { }
    }
}
