using System;
using System.IO;
using UnityEngine;
using Valmevia;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Valmevia.Tests
{
    /// <summary>The one engine world the tests share: a fresh start of the game through the Player's scene list.</summary>
    public static class World
    {
        public static readonly string Persistent = Path.Combine(Path.GetTempPath(), "valmevia-tests-" + Environment.ProcessId);
        static bool started;

        static World()
        {
            Application.persistentDataPath = Persistent;
        }

        /// <summary>The persistent folder the game writes its saves into.</summary>
        public static string SaveFolder { get { return ResourcesProperties.PersistentDataPathRoot; } }

        /// <summary>Ends any running game, keeping (or wiping) the saves, and starts the game as the Player does.</summary>
        public static void Start(bool keepSaves = false)
        {
            Stop();
            if (!keepSaves && Directory.Exists(Persistent))
                Directory.Delete(Persistent, true);
            Application.persistentDataPath = Persistent;
            TVStore.Paid = false;
            TVStore.Orders.Clear();
            started = true;
            Player.Build.Start();
        }

        public static void Stop()
        {
            if (started)
                ModuleCenter.Uninitialize();
            started = false;
            Engine.Reset();
        }

        /// <summary>Loads the config tables only, for tests that need no running game.</summary>
        public static void Configs()
        {
            Application.persistentDataPath = Persistent;
            ConfigPool.Instance.Initialize();
        }

        public static T Find<T>(string path) where T : Component
        {
            GameObject go = GameObject.Find(path);
            Assert.True(go != null, "no object " + path);
            return go.GetComponent<T>();
        }

        public static void Press(KeyCode key)
        {
            Player.Program.Press(key);
        }

        public static void WaitFor(Func<bool> condition, float seconds = 10f, string what = "condition")
        {
            Assert.True(Engine.RunUntil(condition, seconds), "timed out waiting for " + what);
        }
    }
}
