/*
 * Android Impl that asks the Java FabricInitializer class for the comma-separated kit list that
 * Fabric.Initialize parses.
 */
using UnityEngine;

namespace Fabric.Runtime.Internal
{
    internal class AndroidImpl : Impl
    {
        private static readonly AndroidJavaClass FabricInitializer = new AndroidJavaClass ("io.fabric.unity.android.FabricInitializer");

        public AndroidImpl()
        {
        }

        public override string Initialize()
        {
            return FabricInitializer.CallStatic<string>("JNI_InitializeFabric");
        }
    }
}
