using UnityEngine;

namespace Calnevan.Utils
{
    /// <summary>
    /// Debug output for the game's own code.
    /// </summary>
    public static class DebugUtils
    {
        public static void Log(object message)
        {
            Debug.Log(message);
        }
    }
}
