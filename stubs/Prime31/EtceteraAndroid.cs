// Stand-in for Prime31's EtceteraAndroid plug-in (device local notifications; not available here): keeps and prints requests.
using System;
using System.Collections.Generic;

public static class EtceteraAndroid
{
    static readonly Dictionary<int, string> s_Scheduled = new Dictionary<int, string>();

    /// <summary>Schedules a notification secondsFromNow ahead under requestCode (replacing one with that id); returns the id.</summary>
    public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, int requestCode)
    {
        s_Scheduled[requestCode] = title;
        Console.WriteLine("[notification] scheduled id=" + requestCode + " in " + secondsFromNow + " s: " + OneLine(title));
        return requestCode;
    }

    /// <summary>Drops the notification with that id.</summary>
    public static void cancelNotification(int requestCode)
    {
        s_Scheduled.Remove(requestCode);
        Console.WriteLine("[notification] cancelled id=" + requestCode);
    }

    static string OneLine(string s)
    {
        return s == null ? "" : s.Replace("\n", "\\n");
    }
}
