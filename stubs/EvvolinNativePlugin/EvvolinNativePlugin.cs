// Stand-in for the native plug-in that opens the store's review dialog: the request is logged.
using System;

public static class EvvolinNativePlugin
{
    public static void ShowReview() { Console.Error.WriteLine("Review dialog requested"); }
}
