// Stand-in for Unity's Debug (UnityEngine can't be had here): messages go to the player log file.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>Appends to Host.DataPath/Player.log (the folder is created when needed).</summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Write("Log", message);
        }

        public static void LogError(object message)
        {
            Write("Error", message);
        }

        public static void LogException(Exception exception)
        {
            Write("Exception", exception);
        }

        static void Write(string kind, object message)
        {
            Directory.CreateDirectory(Host.DataPath);
            File.AppendAllText(Path.Combine(Host.DataPath, "Player.log"),
                "[" + Time.time.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + "] " + kind + ": " + message
                + Environment.NewLine);
        }
    }
}
