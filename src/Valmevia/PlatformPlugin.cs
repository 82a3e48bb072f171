/*
 * Base bridge between game code and a platform SDK. Call stores one callback per event ID, writes
 * the ID into the JSON payload and hands it to the subclass's SDKCall. When the SDK answers
 * through Callback with a JSON string, the callback stored under that ID is removed and invoked.
 * Only one instance is kept, and IsValid becomes true once the subclass's OnInit reports back.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

namespace Valmevia
{
    public class PlatformPlugin : MonoBehaviour
    {

        public delegate void PlatformCallback(JsonData data);
        static readonly string EventID = "EventID";
        static readonly Dictionary<int, PlatformCallback> callbacks = new Dictionary<int, PlatformCallback>();
        static PlatformPlugin plugin;
        public static bool IsValid { get; private set; }
        protected void Awake()
        {
            if (plugin != null && plugin != this)
            {
                Destroy(this);
                Debuger.Log("禁止重复添加PlatformPlugin");
                return;
            }
            plugin = this;
            name = "PlatformPlugin";
            OnInit((data) => IsValid = true);
        }

        public static void Call(int eventID, JsonData data, PlatformCallback callback = null)
        {
            Debug.Log("PlatformPlugin:Call" + eventID);
            // With no live plugin, or for an unsupported event, the callback runs at once with
            // null.
            if (plugin == null || !plugin.CheckSupported(eventID))
            {
                if (callback != null)
                    callback(null);
                return;
            }
            Debug.Log("PlatformPlugin:Call" + callback);
            // One pending callback per event ID: a second Call with the same ID replaces the first
            // before it is answered.
            callbacks[eventID] = callback;
            // The ID is written into data, so data must not be null.
            data[EventID] = eventID;
            plugin.SDKCall(data);
        }
        protected virtual bool CheckSupported(int eventID)
        {
            return true;
        }
        protected virtual void Callback(string context)
        {
            var data = JsonMapper.ToObject(context);
            if (!data.ContainsKey(EventID))
            {
                //非本平台事件
                return;
            }
            int eventID = (int)data[EventID];
            PlatformCallback callback;
            if (callbacks.TryGetValue(eventID, out callback))
            {
                // Removed before it is invoked, so each stored callback runs at most once.
                callbacks.Remove(eventID);
                if (callback != null)
                    callback(data);
            }
            else
            {
                Debug.Log("Missing Callback");

            }

        }
        protected virtual void OnInit(PlatformCallback data) { }
        protected virtual void SDKCall(JsonData data) { }

    }


}
