namespace Fabric.Runtime.Internal
{
    internal class Impl
    {
		protected  const string Name = "Fabric";
		
        public Impl()
        {
        }

        public static Impl Make()
        {
			#if UNITY_ANDROID
				return new AndroidImpl();
			#elif UNITY_IOS
				return new IOSImpl();
			#else
				return new Impl();
			#endif
        }

        public virtual string Initialize()
        {
            UnityEngine.Debug.Log(Name + ": Method Initialize () is unimplemented on this platform");
            return string.Empty;
        }
    }
}
