// Stand-in for the Android TV activity and its store, reached through AndroidJavaClass("com.unity3d.player.UnityPlayer"): it answers unpaid.
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public virtual void Call(string methodName, params object[] args) { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaClass(string className) { this.className = className; }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            return className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" ? (T)(AndroidJavaObject)TVStore.Activity : null;
        }
    }

    /// <summary>
    /// The TV store: it logs each order and, unpaid, sends no reply, so nothing unlocks. Only a test's own call sets
    /// Paid; then, on the next frame, it replies by SendMessage("Callback", json) on the object named PlatformPlugin.
    /// </summary>
    public static class TVStore
    {
        internal static readonly TVActivity Activity = new TVActivity();
        public static bool Paid { get; set; }
        public static readonly List<string> Orders = new List<string>();

        internal class TVActivity : AndroidJavaObject
        {
            public override void Call(string methodName, params object[] args)
            {
                if (methodName != "onReceiveUnityMessage") return;
                string order = (string)args[0];
                Orders.Add(order);
                Debug.Log("TVStore order: " + order + (Paid ? " (paid)" : " (unpaid)"));
                if (!Paid) return;
                JsonElement o = JsonDocument.Parse(order).RootElement;
                string reply = JsonSerializer.Serialize(new Dictionary<string, object>
                {
                    { "EventID", o.GetProperty("EventID").GetInt32() },
                    { "ShopType", Text(o.GetProperty("ShopType")) },
                    { "ShopItemID", Text(o.GetProperty("ShopItemID")) },
                });
                Engine.Invoke(() =>
                {
                    GameObject plugin = GameObject.Find("PlatformPlugin");
                    if (plugin != null) plugin.SendMessage("Callback", reply);
                });
            }

            static string Text(JsonElement e) { return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText(); }
        }
    }
}
