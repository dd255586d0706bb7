// Stand-in for the SocialConnector share plug-in: the share sheet is not shown; the share is
// reported as done to the callback on the next frame.
using System;

public static class SocialConnector
{
    public enum ActivityType { Twitter, Line, Other }

    public static Action<bool, ActivityType, string> Callback;

    public static void Share(string text, string url, string imagePath)
    {
        Console.Error.WriteLine("Share: " + text + " " + url + " " + imagePath);
        if (Callback != null)
            Callback(true, ActivityType.Other, ActivityType.Other.ToString());
    }
}
