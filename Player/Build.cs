using UnityEngine;

namespace Player
{
    /// <summary>
    /// The build's scene list, as the Unity player holds it: Logo first (GameApp, then LogoScene, so that GameApp
    /// wakes first), then Login, Loading, Main and Fish, each with its Scene and m_Id set to the scene's name.
    /// </summary>
    public static class Build
    {
        public static readonly string[][] Scenes =
        {
            new[] { "Logo", "GameApp: GameApp(enableLog=true)\nLogoScene: LogoScene(m_Id=Logo)" },
            new[] { "Login", "LoginScene: LoginScene(m_Id=Login)" },
            new[] { "Loading", "LoadingScene: LoadingScene(m_Id=Loading)" },
            new[] { "Main", "MainScene: MainScene(m_Id=Main)" },
            new[] { "Fish", "FishScene: FishScene(m_Id=Fish)" },
        };

        /// <summary>Registers the scene list and loads the first scene.</summary>
        public static void Start()
        {
            foreach (string[] scene in Scenes)
                Engine.AddScene(scene[0], scene[1]);
            Engine.Start();
        }
    }
}
