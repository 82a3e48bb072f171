using UnityEngine;
using Valmevia;

namespace Player
{
    /// <summary>
    /// The build's scene list, as the Unity player holds it, in SceneId order: GsNone first, holding only GameApp, which
    /// opens Logo; then Logo, Login, Loading, Main and Fish, each with its Scene and m_Id set to the scene's name.
    /// </summary>
    public static class Build
    {
        public static readonly string[][] Scenes =
        {
            new[] { "GsNone", Holding(typeof(GameApp), "enableLog=true") },
            new[] { "Logo", Holding(typeof(LogoScene), "m_Id=Logo") },
            new[] { "Login", Holding(typeof(LoginScene), "m_Id=Login") },
            new[] { "Loading", Holding(typeof(LoadingScene), "m_Id=Loading") },
            new[] { "Main", Holding(typeof(MainScene), "m_Id=Main") },
            new[] { "Fish", Holding(typeof(FishScene), "m_Id=Fish") },
        };

        /// <summary>One object of the scene, named after the component it holds, in the prefab text format.</summary>
        static string Holding(System.Type component, string fields)
        {
            return component.Name + ": " + component.Name + "(" + fields + ")";
        }

        /// <summary>Registers the scene list and loads the first scene.</summary>
        public static void Start()
        {
            foreach (string[] scene in Scenes)
                Engine.AddScene(scene[0], scene[1]);
            Engine.Start();
        }
    }
}
