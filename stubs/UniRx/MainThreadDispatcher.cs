// Stand-in for UniRx's MainThreadDispatcher: the hidden MonoBehaviour whose Update drives UniRx's frame schedulers.
using System.Threading;
using UnityEngine;

namespace UniRx
{
    public sealed class MainThreadDispatcher : MonoBehaviour
    {
        static MainThreadDispatcher instance;
        static int mainThreadId;

        // Made on first use on a DontDestroyOnLoad object, and made again after EngineLoop.Reset destroyed it.
        internal static void Ensure()
        {
            if (instance != null) return;
            if (mainThreadId != 0 && Thread.CurrentThread.ManagedThreadId != mainThreadId) { EngineLoop.Post(Ensure); return; }
            mainThreadId = Thread.CurrentThread.ManagedThreadId;
            var go = new GameObject("MainThreadDispatcher");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<MainThreadDispatcher>();
        }

        internal static Coroutine Run(System.Collections.IEnumerator routine)
        {
            Ensure();
            return instance.StartCoroutine(routine);
        }

        void Update()
        {
            Scheduler.MainThread.Tick();
            Scheduler.MainThreadIgnoreTimeScale.Tick();
        }

        // Work scheduled so far dies with the dispatcher, as UniRx's coroutines die with theirs.
        void OnDestroy()
        {
            if (!ReferenceEquals(instance, this)) return;
            Scheduler.MainThread.Clear();
            Scheduler.MainThreadIgnoreTimeScale.Clear();
        }
    }
}
