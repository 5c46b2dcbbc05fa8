using System;
using UnityEngine;

namespace Calnevan.Events
{
    /// <summary>
    /// Base for components that raise their own events to subscribed handlers.
    /// </summary>
    public class EventDispatcher : MonoBehaviour
    {
        public delegate void EventHandler(MonoBehaviour sender, EventArgs args);

        /// <summary>
        /// Calls the handler with this component as sender; a handler with no subscriber is skipped.
        /// </summary>
        protected void DispatchEvent(EventHandler handler, EventArgs args)
        {
            if (handler != null)
            {
                handler(this, args);
            }
        }
    }
}
