// Stand-in for Prime31's FacebookManager (Facebook plug-in events; not available here).
using System;

public static class FacebookManager
{
    /// <summary>Raised when a login opens a session.</summary>
    public static event Action sessionOpenedEvent;

    internal static void RaiseSessionOpened()
    {
        if (sessionOpenedEvent != null)
        {
            sessionOpenedEvent();
        }
    }
}
