// Stand-in for the Unity engine (UnityEngine): Resources and the asset types (text, prefab, sprite, sound, material, texture, mesh) read from Assets/Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
        public byte[] bytes { get { return Encoding.UTF8.GetBytes(text); } }
    }

    /// <summary>A placeholder asset; its file is blank.</summary>
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot is ignored here; Unity stores it as the sprite's pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip reports one second here, whatever its file holds; Unity gives the clip's real
        /// length.
        /// </summary>
        public float length { get { return 1f; } }
    }

    public class Material : Object
    {
        public Material() { }
        public Material(Material source) { name = source.name; }
    }

    public class Texture2D : Object
    {
        readonly Color[] pixels;
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        /// <summary>
        /// Coordinates must lie inside the texture here, as they index the flat array directly;
        /// Unity clamps or repeats out-of-range coordinates by wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
        public void SetPixel(int x, int y, Color c) { pixels[y * width + x] = c; }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    block[j * blockWidth + i] = GetPixel(x + i, y + j);
            return block;
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }

        /// <summary>
        /// Does nothing here; Unity uploads the changed pixels to the graphics card.
        /// </summary>
        public void Apply() { }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Color32[] colors32 = new Color32[0];
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            Object asset;
            if (loaded.TryGetValue(key, out asset) && asset) return asset;
            asset = Read(type, Path.Combine(Root, path));
            if (asset != null)
            {
                asset.name = Path.GetFileName(path);
                loaded[key] = asset;
            }
            return asset;
        }

        static Object Read(Type type, string file)
        {
            if (type == typeof(TextAsset))
                return File.Exists(file + ".txt") ? new TextAsset(File.ReadAllText(file + ".txt")) : null;
            if (type == typeof(GameObject))
                return File.Exists(file + ".prefab") ? PrefabLoader.LoadAsset(File.ReadAllText(file + ".prefab")) : null;
            string extension = type == typeof(Sprite) ? ".png" : type == typeof(AudioClip) ? ".wav" : type == typeof(Material) ? ".mat" : null;
            if (extension == null || !File.Exists(file + extension)) return null;
            return (Object)Activator.CreateInstance(type);
        }

        public static void UnloadAsset(Object asset)
        {
            foreach (var pair in new List<KeyValuePair<string, Object>>(loaded))
            {
                if (ReferenceEquals(pair.Value, asset)) loaded.Remove(pair.Key);
            }
        }

        /// <summary>
        /// Frees nothing and reports done at once; Unity unloads unreferenced assets over the
        /// following frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1 }; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at once: every root not kept across loads goes, then the scene's objects are built.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.ActivateScene(sceneName);
        }

        /// <summary>Activates at the end of a frame once allowSceneActivation is true; isDone only then.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { sceneName = sceneName, progress = 0.9f };
            Engine.pendingLoads.Add(op);
            return op;
        }
    }
}
