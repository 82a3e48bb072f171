/*
 * Keeps one static table, shared by the whole program, from event key to an ordered list of
 * observer and callback pairs. AddObserver replaces any earlier entry of the same observer for
 * that event and moves it to the end, so each observer holds at most one callback per event.
 * RemoveObserver drops that entry, and PostEvent calls every callback registered for the key.
 */
using System.Collections.Generic;

namespace Valmevia
{
    /// <summary>
    /// Observers by event name. PostEvent hands its args to every observer of that event, in the order they were added.
    /// </summary>
    public static class EventDispatcher
    {
        /// <summary>
        /// Keys are boxed to object, so an enum value and an int of the same number are different
        /// keys.
        /// </summary>
        private static readonly Dictionary<object, List<KeyValuePair<object, EventCallback>>> observers = new Dictionary<object, List<KeyValuePair<object, EventCallback>>>();

        public static void AddObserver<T>(object observer, T eventName, EventCallback callback)
        {
            List<KeyValuePair<object, EventCallback>> list;
            if (!observers.TryGetValue(eventName, out list))
            {
                list = new List<KeyValuePair<object, EventCallback>>();
                observers[eventName] = list;
            }
            // Observers match by reference, so two distinct but equal objects stay registered side
            // by side.
            list.RemoveAll(pair => pair.Key == observer);
            list.Add(new KeyValuePair<object, EventCallback>(observer, callback));
        }

        public static void RemoveObserver<T>(object observer, T eventName)
        {
            List<KeyValuePair<object, EventCallback>> list;
            if (observers.TryGetValue(eventName, out list))
                list.RemoveAll(pair => pair.Key == observer);
        }

        public static void PostEvent<T>(T eventName, object sender, params object[] args)
        {
            List<KeyValuePair<object, EventCallback>> list;
            if (!observers.TryGetValue(eventName, out list))
                return;
            // Loops over a copy, so a callback may add or remove observers of this event; such
            // changes take effect from the next post. The sender argument is not passed on, and
            // callbacks get only args.
            foreach (var pair in list.ToArray())
                pair.Value(args);
        }
    }
}
