// Stand-in for Unity's Time (UnityEngine can't be had here): simulated time of the frame loop.
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Seconds since Host.Reset: frames stepped times Host.FrameTime.</summary>
        public static float time
        {
            get { return (float)Scene.CurrentTime; }
        }

        /// <summary>Length of a frame (always Host.FrameTime).</summary>
        public static float deltaTime
        {
            get { return Host.FrameTime; }
        }
    }
}
