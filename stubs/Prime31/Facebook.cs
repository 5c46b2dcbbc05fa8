// Stand-in for Prime31's Facebook (Graph API calls; not available here).
using System;
using System.Collections.Generic;

public class Facebook
{
    static readonly Facebook s_Instance = new Facebook();

    public static Facebook instance
    {
        get { return s_Instance; }
    }

    /// <summary>Answers at once: no error and the session's extra permissions (none are asked for here).</summary>
    public void getSessionPermissionsOnServer(Action<string, List<string>> completionHandler)
    {
        Console.WriteLine("[facebook] permissions");
        completionHandler(null, new List<string>());
    }
}
