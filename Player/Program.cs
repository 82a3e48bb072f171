/*
 * Drives the game from standard input with no screen. Main sets the save folder, hooks LogWindows
 * to the end of every frame and loads the build's scenes. It then passes each trimmed input line
 * to Run until input ends, "quit" is read or the engine flags a quit. Key and click commands also
 * step the engine, so their effects show before the next line is read. LogWindows keeps last
 * frame's list of shown UIRoot children in a static field and prints only what changed, while
 * Screen dumps the whole UI tree and world roots on request.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Does the Unity player's part: loads the build's first scene, runs frames and takes one command a line from
    /// standard input: up, down, left, right, ok, back, click Path/Under/UIRoot, wait S, screen, quit.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Assigned before Build.Start, so code that reads persistentDataPath while the first
            // scene loads already gets this home-folder path.
            Application.persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".valmevia");
            // Subscribed before the first scene starts, so windows opened in the very first frames
            // are logged too.
            Engine.FrameEnded += LogWindows;
            Build.Start();
            string line;
            // Stops when ReadLine gives null at end of input, or when the engine has asked to quit
            // between two commands.
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (!Run(line.Trim()))
                    break;
            }
            return 0;
        }

        /// <summary>Carries out one command; false at quit.</summary>
        public static bool Run(string command)
        {
            // Splits at the first space only, so everything after the command word, spaces
            // included, is its one argument: "click Menu/Start Button" gives the path "Menu/Start
            // Button".
            string[] parts = command.Split(new[] { ' ' }, 2);
            switch (parts[0])
            {
                case "up": return Press(KeyCode.UpArrow);
                case "down": return Press(KeyCode.DownArrow);
                case "left": return Press(KeyCode.LeftArrow);
                case "right": return Press(KeyCode.RightArrow);
                case "ok": return Press(KeyCode.JoystickButton0);
                case "back": return Press(KeyCode.Escape);
                case "wait":
                    // Parsed with the invariant culture, so "0.5" means half a second whatever the
                    // machine's locale.
                    Engine.Run(float.Parse(parts[1], CultureInfo.InvariantCulture));
                    return true;
                case "click":
                    // The path is relative to UIRoot: "click Menu/Start" looks up
                    // "UIRoot/Menu/Start".
                    GameObject target = GameObject.Find("UIRoot/" + parts[1]);
                    if (target == null)
                        Console.WriteLine("No UI object " + parts[1]);
                    else
                        Pointer.Click(target);
                    // A frame is stepped even when nothing was found, so every click command
                    // advances time by the same amount.
                    Engine.Step();
                    return true;
                case "screen":
                    Console.Write(Screen());
                    return true;
                case "quit":
                    return false;
                // A blank line, already trimmed by Main, does nothing and reading goes on.
                case "":
                    return true;
                default:
                    Console.WriteLine("Unknown command " + command);
                    return true;
            }
        }

        /// <summary>
        /// Names of the UIRoot children shown after the previous frame; LogWindows compares the
        /// current list against it and then replaces it.
        /// </summary>
        static string[] shown = new string[0];

        /// <summary>Logs each object that appears on or leaves UIRoot, as the player would see it.</summary>
        static void LogWindows()
        {
            GameObject root = GameObject.Find("UIRoot");
            // Only direct, self-active children count, and a child holding a Camera is left out;
            // with no UIRoot, every name seen before is reported as gone.
            string[] now = root == null ? new string[0] :
                root.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.GetComponent<Camera>() == null).Select(t => t.gameObject.name).ToArray();
            // Except is a set difference, so duplicate names count once: "UI + Shop @42" prints
            // when Shop is in the current list but was absent after the last frame.
            foreach (string name in now.Except(shown))
                Console.WriteLine("UI + " + name + " @" + Engine.FrameCount);
            foreach (string name in shown.Except(now))
                Console.WriteLine("UI - " + name + " @" + Engine.FrameCount);
            shown = now;
        }

        /// <summary>Presses a key and runs the two frames it is down and up in.</summary>
        public static bool Press(KeyCode key)
        {
            Input.Press(key);
            Engine.Step();
            Engine.Step();
            // Always true, so a key command never ends the loop in Main.
            return true;
        }

        /// <summary>The active objects under UIRoot with their Text, enabled Image and Slider value; each world root with its position.</summary>
        public static string Screen()
        {
            var sb = new StringBuilder("== UI\n");
            GameObject root = GameObject.Find("UIRoot");
            if (root != null)
                Describe(root.transform, 0, sb);
            sb.Append("== World\n");
            // UIRoot is skipped here because its tree is already listed above; positions print in
            // Vector3's own string form.
            foreach (GameObject go in Engine.RootObjects.Where(g => g.activeInHierarchy && g.name != "UIRoot"))
                sb.Append(go.name).Append(' ').Append(go.transform.position).Append('\n');
            return sb.ToString();
        }

        /// <summary>
        /// Writes one line per active object, indented two spaces per depth level, then recurses
        /// into its children in order. For example, a child two levels below UIRoot prints as "
        /// Title [Text "Start"]". Because the return comes before the recursion, an inactive object
        /// hides its whole subtree.
        /// </summary>
        static void Describe(Transform t, int depth, StringBuilder sb)
        {
            if (!t.gameObject.activeInHierarchy)
                return;
            sb.Append(new string(' ', depth * 2)).Append(t.gameObject.name);
            Text text = t.GetComponent<Text>();
            if (text != null)
                sb.Append(" [Text \"").Append(text.text).Append("\"]");
            Image image = t.GetComponent<Image>();
            if (image != null && image.enabled)
                sb.Append(" [Image]");
            Slider slider = t.GetComponent<Slider>();
            if (slider != null)
                sb.Append(" [Slider ").Append(slider.value.ToString("0.00", CultureInfo.InvariantCulture)).Append(']');
            sb.Append('\n');
            foreach (Transform child in t)
                Describe(child, depth + 1, sb);
        }
    }
}
