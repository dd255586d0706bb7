// Stand-in for Unity's UnityEngine.AndroidJavaObject / AndroidJavaClass: the Android bridge answered from the stand-in's Application settings (engine stand-in, see README).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        /// <summary>
        /// The arguments are ignored and no Java object is made. Unity constructs the object in the
        /// JVM.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public T Get<T>(string fieldName) => Answer<T>("field " + fieldName, fieldName);
        public T GetStatic<T>(string fieldName) => Answer<T>("static field " + fieldName, fieldName);
        public T Call<T>(string methodName, params object[] args) => Answer<T>("method " + methodName, methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Answer<T>("static method " + methodName, methodName, args);
        /// <summary>
        /// This releases nothing, whereas Unity frees the Java reference.
        /// </summary>
        public void Dispose() { }

        // The Java side of the player: activity, context, package manager, package info and the files folder.
        T Answer<T>(string what, string member, object[] args = null)
        {
            object value;
            switch (className + "#" + member)
            {
                case "com.unity3d.player.UnityPlayer#currentActivity": value = new AndroidJavaObject("android.app.Activity"); break;
                case "android.app.Activity#getApplicationContext": value = new AndroidJavaObject("android.content.Context"); break;
                case "android.app.Activity#getFilesDir":
                case "android.content.Context#getFilesDir": value = new AndroidJavaObject("java.io.File"); break;
                case "java.io.File#getCanonicalPath":
                case "java.io.File#getAbsolutePath": value = Application.persistentDataPath; break;
                case "android.content.Context#getPackageManager": value = new AndroidJavaObject("android.content.pm.PackageManager"); break;
                case "android.content.Context#getPackageName": value = Application.identifier; break;
                case "android.content.pm.PackageManager#GET_ACTIVITIES": value = 1; break;
                case "android.content.pm.PackageManager#getPackageInfo": value = new AndroidJavaObject("android.content.pm.PackageInfo"); break;
                case "android.content.pm.PackageInfo#versionName": value = Application.version; break;
                case "android.util.Log#d": Debug.Log(string.Join(": ", args)); value = 0; break;
                // An unknown member is logged and gives default here, where Unity throws an
                // AndroidJavaException.
                default:
                    Debug.Log("AndroidJavaObject stand-in: " + className + " has no " + what + "; default returned");
                    return default;
            }
            return value is T typed ? typed : default;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
