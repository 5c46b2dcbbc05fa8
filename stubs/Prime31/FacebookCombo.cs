// Stand-in for Prime31's FacebookCombo (Facebook sign-in and share dialog; not available here): keeps the session, prints requests.
using System;
using System.Collections.Generic;
using System.Linq;

public static class FacebookCombo
{
    static bool s_SessionValid;

    public static bool isSessionValid()
    {
        return s_SessionValid;
    }

    /// <summary>Opens a session at once and raises FacebookManager.sessionOpenedEvent.</summary>
    public static void login()
    {
        Console.WriteLine("[facebook] login");
        s_SessionValid = true;
        FacebookManager.RaiseSessionOpened();
    }

    /// <summary>Prints the post that would be shown for sharing.</summary>
    public static void showFacebookShareDialog(Dictionary<string, object> parameters)
    {
        string text = string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
        Console.WriteLine("[facebook] share: " + text.Replace("\n", "\\n"));
    }
}
