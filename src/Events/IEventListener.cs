using System;

namespace Calnevan.Events
{
    /// <summary>
    /// Receives the events of the keys it registered with EventHub.
    /// </summary>
    public interface IEventListener
    {
        void HandleEvent(object sender, string key, EventArgs args);
    }
}
