// Stand-in for the Unity engine (UnityEngine): cameras, canvas, physics, animator, audio and sprite renderer, as plain data with the rules the code relies on.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Fixed here, whereas Unity reports the actual window or display size.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
    }

    /// <summary>Orthographic: world, viewport and screen points convert through position, orthographicSize and the screen.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (GameObject root in Engine.Roots())
                {
                    foreach (Camera c in root.GetComponentsInChildren<Camera>())
                    {
                        if (c.enabled && c.CompareTag("MainCamera")) return c;
                    }
                }
                return null;
            }
        }

        float Aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / (2 * orthographicSize * Aspect) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            return new Vector3((v.x - 0.5f) * 2 * orthographicSize * Aspect + c.x, (v.y - 0.5f) * 2 * orthographicSize + c.y, v.z + c.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
        }

        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(s.x, s.y, 0));
            // Points along world +z whatever the camera's rotation; Unity uses the camera's
            // forward direction.
            return new Ray(origin, Vector3.forward);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
    }

    /// <summary>Every collider overlaps as a sphere of radius times the largest lossy scale, at its position.</summary>
    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger;
        public float radius = 0.5f;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }
    }

    public class CapsuleCollider : Collider { }
    public class SphereCollider : Collider { }
    public class BoxCollider : Collider { }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Clear() { touching.Clear(); }

        static List<Collider> Live()
        {
            var list = new List<Collider>();
            foreach (GameObject root in Engine.Roots()) list.AddRange(root.GetComponentsInChildren<Collider>().Where(c => c.enabled));
            return list;
        }

        internal static void DetectTriggers()
        {
            List<Collider> all = Live();
            var now = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == null && rb == null || ra == rb) continue;
                    float reach = a.WorldRadius + b.WorldRadius;
                    if ((a.transform.position - b.transform.position).sqrMagnitude > reach * reach) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) entered.Add((a, b));
                }
            }
            touching = now;
            foreach (var pair in entered)
            {
                // Only OnTriggerEnter is sent here; Unity also sends OnTriggerStay and
                // OnTriggerExit.
                if (pair.Item1 && pair.Item2) pair.Item1.gameObject.SendMessage("OnTriggerEnter", pair.Item2);
                if (pair.Item1 && pair.Item2) pair.Item2.gameObject.SendMessage("OnTriggerEnter", pair.Item1);
            }
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            return Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);
        }

        /// <summary>
        /// The default mask of -1 includes every layer here; Unity's default leaves out the Ignore
        /// Raycast layer.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            hit = default(RaycastHit);
            Vector3 d = direction.normalized;
            bool found = false;
            foreach (Collider c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector3 oc = origin - c.transform.position;
                float r = c.WorldRadius;
                float b = Vector3.Dot(oc, d);
                float disc = b * b - (oc.sqrMagnitude - r * r);
                if (disc < 0) continue;
                float t = -b - (float)Math.Sqrt(disc);
                // A ray starting inside a sphere takes its far crossing and so reports a hit here;
                // Unity does not detect colliders that the ray starts inside.
                if (t < 0) t = -b + (float)Math.Sqrt(disc);
                if (t < 0 || t > maxDistance || found && t >= hit.distance) continue;
                hit = new RaycastHit { point = origin + d * t, distance = t, collider = c };
                found = true;
            }
            return found;
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
        public bool loop { get { return false; } }
    }

    /// <summary>SetTrigger and Play set the current state; its clip is a one-second placeholder that does not loop.</summary>
    public class Animator : Behaviour
    {
        public string CurrentState { get; private set; }
        float stateStart = Time.time;

        /// <summary>
        /// The trigger name is taken as a state name and the state switches at once; in Unity a
        /// trigger only sets a parameter that the controller's transitions may act on.
        /// </summary>
        public void SetTrigger(string trigger) { Play(trigger); }

        public void Play(string stateName)
        {
            CurrentState = stateName;
            stateStart = Time.time;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { normalizedTime = Time.time - stateStart };
        }
    }

    public class Animation : Behaviour { }

    public class AudioListener : Behaviour { }

    /// <summary>Plays its clip for the clip's length.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float endTime = -1;

        public bool isPlaying { get { return clip != null && Time.time < endTime; } }
        public void Play() { if (clip != null) { endTime = Time.time + clip.length; Debug.Log("Sound: " + clip.name); } }
        public void Stop() { endTime = -1; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public int sortingOrder;
    }
}
