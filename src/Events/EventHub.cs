using System;
using System.Collections.Generic;

namespace Calnevan.Events
{
    /// <summary>
    /// Game-wide events by key: every listener registered for a key hears it, in registration order.
    /// </summary>
    public static class EventHub
    {
        private static Dictionary<string, List<IEventListener>> s_Listeners = new Dictionary<string, List<IEventListener>>();

        /// <summary>
        /// A listener registered twice for one key hears it once.
        /// </summary>
        public static void RegisterEvent(string key, IEventListener listener)
        {
            List<IEventListener> listeners;
            if (!s_Listeners.TryGetValue(key, out listeners))
            {
                listeners = new List<IEventListener>();
                s_Listeners.Add(key, listeners);
            }
            if (!listeners.Contains(listener))
            {
                listeners.Add(listener);
            }
        }

        public static void UnregisterEvent(string key, IEventListener listener)
        {
            List<IEventListener> listeners;
            if (s_Listeners.TryGetValue(key, out listeners))
            {
                listeners.Remove(listener);
            }
        }

        /// <summary>
        /// Works on a copy of the listeners, so a listener may register or unregister while it runs;
        /// one unregistered during the dispatch is not called any more.
        /// </summary>
        public static void DispatchEvent(object sender, string key, EventArgs args)
        {
            List<IEventListener> listeners;
            if (!s_Listeners.TryGetValue(key, out listeners))
            {
                return;
            }
            foreach (IEventListener listener in listeners.ToArray())
            {
                if (listeners.Contains(listener))
                {
                    listener.HandleEvent(sender, key, args);
                }
            }
        }
    }
}
