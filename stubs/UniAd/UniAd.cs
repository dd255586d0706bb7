// Stand-in for the UniAd plug-in, which reads the device's ad id, user agent and language: this
// device has no advertising id and limits ad tracking.
using System.Globalization;

public static class UniAd
{
    public static void Init() { }

    public static string GetUserAgent()
    {
        return "Dalvik/2.1.0 (Linux; U; Android)";
    }

    public static bool IsAdTrackingEnabled() { return false; }

    public static string GetAdId() { return string.Empty; }

    public static string GetLanguage()
    {
        return CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
    }
}
