// Stand-in for Prime31's EtceteraAndroid plug-in (device local notifications; not available here): prints requests.
using System;

public static class EtceteraAndroid
{
    /// <summary>Schedules a notification secondsFromNow ahead under requestCode (replacing one with that id); returns the id.</summary>
    public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, int requestCode)
    {
        Console.WriteLine("[notification] scheduled id=" + requestCode + " in " + secondsFromNow + " s: " + OneLine(title));
        return requestCode;
    }

    /// <summary>Drops the notification with that id.</summary>
    public static void cancelNotification(int requestCode)
    {
        Console.WriteLine("[notification] cancelled id=" + requestCode);
    }

    static string OneLine(string s)
    {
        return s == null ? "" : s.Replace("\n", "\\n");
    }
}
