namespace Valmevia
{
    public static class ModuleCenter
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public static void Initialize()
        {
            // EffectManager and EntityManager read ConfigPool in Initialize, so the pool is set up
            // before any manager; the persistent folder is created before the managers that save
            // into it.
            Singleton<ConfigPool>.Instance.Initialize();
            Singleton<ResourcesManager>.Instance.Initialize();
            MonoSingleton<PoolManager>.GetSingleton();
            MonoSingleton<WindowManager>.GetSingleton();
            MonoSingleton<FishDebrisManager>.GetSingleton();
            MonoSingleton<SpriteManager>.GetSingleton();
            MonoSingleton<EntityManager>.GetSingleton();
            MonoSingleton<EffectManager>.GetSingleton();
            MonoSingleton<SoundManager>.GetSingleton();
            MonoSingleton<DropManager>.GetSingleton();
            MonoSingleton<PlayerManager>.GetSingleton();
        }

        /// <summary>
        /// 卸载
        /// </summary>
        public static void Uninitialize()
        {
            // Managers release in the order they were created. ConfigPool is unloaded last, after
            // every manager has released.
            MonoSingleton<PoolManager>.Instance.Release();
            MonoSingleton<WindowManager>.Instance.Release();
            MonoSingleton<FishDebrisManager>.Instance.Release();
            MonoSingleton<SpriteManager>.Instance.Release();
            MonoSingleton<EntityManager>.Instance.Release();
            MonoSingleton<EffectManager>.Instance.Release();
            MonoSingleton<SoundManager>.Instance.Release();
            MonoSingleton<DropManager>.Instance.Release();
            MonoSingleton<PlayerManager>.Instance.Release();
            Singleton<ResourcesManager>.Instance.Release();
            Singleton<ConfigPool>.Instance.Uninitialize();
        }
    }
}
