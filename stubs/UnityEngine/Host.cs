// Part of the UnityEngine stand-in (UnityEngine can't be had here): what the Unity player does, for the player and tests.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>Runs frames, passes clicks, touches and pauses in, and resets the scene.</summary>
    public static class Host
    {
        /// <summary>Seconds per frame (20 frames a second).</summary>
        public const float FrameTime = 0.05f;

        static string s_DataPath = Path.Combine(AppContext.BaseDirectory, "PlayerData");

        /// <summary>Folder of PlayerPrefs.json and Player.log; setting it makes PlayerPrefs reload from there.</summary>
        public static string DataPath
        {
            get { return s_DataPath; }
            set
            {
                s_DataPath = value;
                PlayerPrefs.Unload();
            }
        }

        /// <summary>Names of the clips played since the host last cleared it.</summary>
        public static List<string> SoundsPlayed { get; } = new List<string>();

        /// <summary>The live root objects of the scene, in creation order (a copy).</summary>
        public static IEnumerable<GameObject> SceneRoots
        {
            get { return Scene.Roots(); }
        }

        /// <summary>
        /// Destroys every scene object now (OnDisable/OnDestroy run), drops coroutines and pending Starts, sets time to 0,
        /// clears input and sounds, reloads PlayerPrefs from the file and empties the Resources cache.
        /// </summary>
        public static void Reset()
        {
            Scene.Reset();
            Input.Clear();
            SoundsPlayed.Clear();
            PlayerPrefs.Unload();
            Resources.ClearCache();
        }

        /// <summary>
        /// One frame: time advances by FrameTime; pending Starts; Update of active enabled scripts in creation order;
        /// due coroutines; then the destroys asked for. Touches last this one frame.
        /// </summary>
        public static void Step()
        {
            Scene.Step();
        }

        /// <summary>Steps frames until the given simulated seconds have passed.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        /// <summary>NGUI's click: sends OnClick to the object's components.</summary>
        public static void Click(GameObject go)
        {
            go.SendMessage("OnClick");
        }

        /// <summary>One Began touch at the object's position (screen == world here), then runs that frame.</summary>
        public static void Touch(GameObject go)
        {
            Input.Press(go.transform.position);
            Step();
        }

        /// <summary>OnApplicationPause(paused) to every script on an active object.</summary>
        public static void Pause(bool paused)
        {
            Scene.Pause(paused);
        }
    }
}
