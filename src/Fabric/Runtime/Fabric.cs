/*
 * Starts the platform Fabric layer, which returns a comma-separated list of kit entry points, then
 * calls each by reflection. Each entry has the form Namespace.Class.Method; the class is resolved
 * by name, instantiated, and the method invoked with no arguments.
 */
using System;
using System.Reflection;
using Fabric.Runtime.Internal;
using UnityEngine;

namespace Fabric.Runtime
{
    public class Fabric
    {
        private static readonly Impl impl;

        static Fabric()
        {
            impl = Impl.Make();
        }

        public static void Initialize()
        {
            var response = impl.Initialize();

            if (String.IsNullOrEmpty (response)) {
				return;
            }

            var strings = response.Split(new [] { ',' });
            foreach (var kitMethod in strings) {
                Initialize (kitMethod);
            }
        }

        internal static void Initialize(string kitMethod)
        {
            // Splits at the last dot, so "A.B.Init" gives class "A.B" and method "Init"; an entry
            // without a dot makes Substring throw.
            var index = kitMethod.LastIndexOf ('.');
            var className = kitMethod.Substring (0, index);
            var methodName = kitMethod.Substring (index + 1);

            var kit = Type.GetType (className);
            if (kit == null) {
                return;
            }

            var method = kit.GetMethod (methodName, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            if (method == null) {
                return;
            }

            // ScriptableObject types need CreateInstance; an instance is made even for static
            // methods, where Invoke ignores it.
            var instance = typeof(ScriptableObject).IsAssignableFrom (kit) ? 
                ScriptableObject.CreateInstance (kit) : 
                Activator.CreateInstance (kit);

            if (instance == null) {
                return;
            }

            method.Invoke (instance, new object[]{ });
        }
    }
}
