// Stand-in for the Unity engine (UnityEngine): the one world of objects and its player loop of fixed 1/30 s frames, driven by the Player and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        static readonly List<CoroutineState> coroutines = new List<CoroutineState>();
        static readonly List<Action> nextFrame = new List<Action>();
        static readonly Dictionary<string, string> buildScenes = new Dictionary<string, string>();
        static readonly List<string> sceneOrder = new List<string>();
        internal static readonly List<AsyncOperation> pendingLoads = new List<AsyncOperation>();
        internal static bool BuildingAsset;

        public static int FrameCount { get; private set; }
        public static bool QuitRequested { get; internal set; }

        /// <summary>Raised after each frame; the Player and tests hook it.</summary>
        public static event Action FrameEnded;

        internal static IEnumerable<GameObject> Roots() { return roots.ToArray(); }
        public static IList<GameObject> RootObjects { get { return roots.Where(r => r).ToList(); } }

        internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

        /// <summary>The build's scene list, in the prefab text format; the first added is the first loaded.</summary>
        public static void AddScene(string sceneName, string text)
        {
            if (!buildScenes.ContainsKey(sceneName)) sceneOrder.Add(sceneName);
            buildScenes[sceneName] = text;
        }

        public static string FirstScene { get { return sceneOrder.FirstOrDefault(); } }

        /// <summary>Destroys every root not kept across loads, then builds the scene's objects and wakes them.</summary>
        internal static void ActivateScene(string sceneName)
        {
            string text;
            if (!buildScenes.TryGetValue(sceneName, out text))
            {
                Debug.LogError("Scene '" + sceneName + "' is not in the build");
                return;
            }
            foreach (GameObject root in roots.ToArray())
            {
                if (!root.keepOnLoad) DestroyNow(root);
            }
            Debug.Log("Scene: " + sceneName);
            List<GameObject> built = PrefabLoader.Build(text, false);
            foreach (GameObject go in built) AwakeTree(go);
        }

        /// <summary>Ends everything: every object, kept or not, every tween, coroutine, load and key.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray()) DestroyNow(root);
            roots.Clear();
            behaviours.Clear();
            pendingDestroys.Clear();
            coroutines.Clear();
            nextFrame.Clear();
            pendingLoads.Clear();
            Input.Clear();
            Physics.Clear();
            QuitRequested = false;
            FrameCount = 0;
            Time.time = 0;
        }

        /// <summary>Loads the build's first scene, as the player does when it starts.</summary>
        public static void Start()
        {
            SceneManagement.SceneManager.LoadScene(FirstScene);
        }

        internal static void AwakeTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) AwakeComponent(c);
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) AwakeTree(child.gameObject);
            }
        }

        internal static void AwakeComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.awoken || mb.destroyed) return;
            mb.awoken = true;
            behaviours.Add(mb);
            // Only Awake is sent here; unlike Unity, no OnEnable follows it for an enabled
            // behaviour.
            Messages.Send(mb, "Awake");
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
                return;
            }
            obj.destroyed = true;
            obj.OnDestroyed();
        }

        public static void Invoke(Action action) { nextFrame.Add(action); }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var state = new CoroutineState { owner = owner, stack = new Stack<IEnumerator>() };
            state.stack.Push(routine);
            state.handle = new Coroutine();
            Advance(state);
            if (!state.handle.done) coroutines.Add(state);
            return state.handle;
        }

        class CoroutineState
        {
            public MonoBehaviour owner;
            public Stack<IEnumerator> stack;
            public object waitingOn;
            public Coroutine handle;
        }

        static bool Ready(object wait)
        {
            // WaitForEndOfFrame counts as ready at once, so the coroutine resumes in the next
            // frame's coroutine pass after Update, as with yield null, unlike Unity, which resumes
            // it at the end of the same frame after rendering.
            if (wait == null || wait is WaitForEndOfFrame) return true;
            WaitForSeconds ws = wait as WaitForSeconds;
            if (ws != null) return Time.time >= ws.until;
            AsyncOperation op = wait as AsyncOperation;
            if (op != null) return op.isDone;
            Coroutine co = wait as Coroutine;
            if (co != null) return co.done;
            return true;
        }

        static void Advance(CoroutineState state)
        {
            while (state.stack.Count > 0)
            {
                IEnumerator top = state.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    state.stack.Clear();
                    break;
                }
                if (!more)
                {
                    state.stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    state.stack.Push((IEnumerator)current);
                    continue;
                }
                WaitForSeconds ws = current as WaitForSeconds;
                if (ws != null) ws.until = Time.time + ws.seconds;
                state.waitingOn = current;
                return;
            }
            state.handle.done = true;
        }

        /// <summary>Runs one frame: input, physics triggers, Start, Update, coroutines, LateUpdate, due destroys, scene activation.</summary>
        public static void Step()
        {
            FrameCount++;
            // Every frame advances time by exactly 1/30 s here, however long it really took,
            // unlike Unity, where deltaTime follows the actual frame rate.
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            Input.NextFrame();
            foreach (Action a in nextFrame.ToArray())
            {
                nextFrame.Remove(a);
                a();
            }
            Physics.DetectTriggers();

            MonoBehaviour[] live = behaviours.Where(Runs).ToArray();
            foreach (MonoBehaviour mb in live)
            {
                if (!mb.started && Runs(mb))
                {
                    mb.started = true;
                    Messages.Send(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in live)
            {
                if (Runs(mb)) Messages.Send(mb, "Update");
            }
            foreach (CoroutineState s in coroutines.ToArray())
            {
                if (s.owner.destroyed || !s.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(s);
                    continue;
                }
                if (!Ready(s.waitingOn)) continue;
                Advance(s);
                if (s.handle.done) coroutines.Remove(s);
            }
            foreach (MonoBehaviour mb in live)
            {
                if (Runs(mb)) Messages.Send(mb, "LateUpdate");
            }
            foreach (var due in pendingDestroys.Where(d => d.Value <= Time.time + 1e-4f).ToArray())
            {
                pendingDestroys.Remove(due);
                DestroyNow(due.Key);
            }
            behaviours.RemoveAll(b => b.destroyed);
            foreach (AsyncOperation op in pendingLoads.ToArray())
            {
                if (!op.allowSceneActivation) continue;
                pendingLoads.Remove(op);
                ActivateScene(op.sceneName);
                op.isDone = true;
                op.progress = 1f;
            }
            if (FrameEnded != null) FrameEnded();
        }

        static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        /// <summary>Runs frames for the given seconds of game time, or until the game quits.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        /// <summary>Runs frames until the condition holds, at most the given seconds; returns whether it held.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            int frames = (int)Math.Round(maxSeconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                if (condition()) return true;
                Step();
            }
            return condition();
        }
    }

    public class YieldInstruction { }
    public class Coroutine : YieldInstruction { internal bool done; }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        internal float until;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
