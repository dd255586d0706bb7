/*
 * Writes a debug-level message to the Android log with kit as the tag.
 */
using UnityEngine;


namespace Fabric.Internal.Runtime
{
    public static class Utils
    {
        public static void Log(string kit, string message)
        {
            var jc = new AndroidJavaClass("android.util.Log");
            jc.CallStatic<int>("d", kit, message);
        }
    }
}
