// Stand-in for Unity's Input, Touch and TouchPhase (UnityEngine can't be had here): touches passed in by Host.
namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public Vector2 position { get; internal set; }

        public TouchPhase phase { get; internal set; }
    }

    /// <summary>The touches of the current frame (they last one Host.Step) and the last pointer position.</summary>
    public static class Input
    {
        static Touch[] s_Touches = new Touch[0];

        public static int touchCount
        {
            get { return s_Touches.Length; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])s_Touches.Clone(); }
        }

        public static Vector3 mousePosition { get; private set; }

        /// <summary>One Began touch at a screen point for the next frame.</summary>
        internal static void Press(Vector3 point)
        {
            s_Touches = new[] { new Touch { position = point, phase = TouchPhase.Began } };
            mousePosition = new Vector3(point.x, point.y, 0f);
        }

        internal static void EndFrame()
        {
            s_Touches = new Touch[0];
        }

        internal static void Clear()
        {
            EndFrame();
            mousePosition = Vector3.zero;
        }
    }
}
