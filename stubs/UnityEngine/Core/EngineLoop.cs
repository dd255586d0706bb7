// Stand-in for the Unity player's frame loop (engine stand-in, see README): steps frames on a virtual clock.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static readonly List<Task> io = new List<Task>();
        static readonly List<(Object obj, double due)> toDestroy = new List<(Object, double)>();
        static double fixedBacklog;

        public static event Action FixedUpdateHook;

        public static void Post(Action action) => posted.Enqueue(action);

        public static void TrackIO(Task task)
        {
            lock (io) io.Add(task);
        }

        internal static void ScheduleDestroy(Object obj, float delay) => toDestroy.Add((obj, Time.timeD + Math.Max(0f, delay)));

        public static void RunFrames(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        public static void RunSeconds(float seconds)
        {
            double end = Time.unscaledD + seconds - 1e-6;
            while (Time.unscaledD < end) Step();
        }

        public static bool RunUntil(Func<bool> done, float maxSeconds)
        {
            double end = Time.unscaledD + maxSeconds - 1e-6;
            while (!done() && Time.unscaledD < end) Step();
            return done();
        }

        public static void Step()
        {
            WaitForIO();
            int count = posted.Count;
            for (int i = 0; i < count && posted.TryDequeue(out Action action); i++) Guard(action);
            DestroyDue();

            Time.frameCount++;
            Time.unscaledDelta = Time.FrameSeconds;
            Time.delta = Time.FrameSeconds * Time.timeScale;
            Time.unscaledD += Time.unscaledDelta;
            Time.timeD += Time.delta;

            Behaviour[] all = Lifecycle.behaviours.ToArray();
            foreach (Behaviour b in all)
                if (!b.started && b.awoken && b.isActiveAndEnabled)
                {
                    b.started = true;
                    if (Lifecycle.Call(b, "Start") is System.Collections.IEnumerator routine && b is MonoBehaviour mb && mb.isActiveAndEnabled)
                        mb.StartCoroutine(routine);
                }

            fixedBacklog += Time.delta;
            for (int n = 0; fixedBacklog >= Time.fixedDeltaTime - 1e-7 && n < 8; n++)
            {
                fixedBacklog -= Time.fixedDeltaTime;
                float frameDelta = Time.delta;
                Time.delta = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Guard(() => FixedUpdateHook?.Invoke());
                Coroutines.Tick(Coroutine.Wait.Fixed);
                Time.delta = frameDelta;
            }
            if (fixedBacklog > Time.fixedDeltaTime) fixedBacklog = 0;

            Broadcast("Update");
            Coroutines.Tick(Coroutine.Wait.Frame);
            Broadcast("LateUpdate");
            // Unity resumes WaitForEndOfFrame after the frame is rendered; since nothing is drawn
            // here, it runs right after LateUpdate.
            Coroutines.Tick(Coroutine.Wait.EndOfFrame);
            Input.EndFrame();

            DestroyDue();
        }

        static void DestroyDue()
        {
            var due = toDestroy.Where(d => d.due <= Time.timeD + 1e-9).ToList();
            toDestroy.RemoveAll(d => d.due <= Time.timeD + 1e-9);
            foreach (var d in due) Lifecycle.DestroyNow(d.obj);
        }

        static void Broadcast(string message)
        {
            foreach (Behaviour b in Lifecycle.behaviours.ToArray())
                if (b.started && b is MonoBehaviour && b.isActiveAndEnabled) Lifecycle.Call(b, message);
        }

        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // Real I/O in flight: the frame waits (real time, at most 30 s) so the virtual clock never outruns an answer.
        static void WaitForIO()
        {
            Task[] pending;
            lock (io) { io.RemoveAll(t => t.IsCompleted); pending = io.ToArray(); }
            if (pending.Length == 0) return;
            try { Task.WaitAll(pending, TimeSpan.FromSeconds(30)); }
            catch (AggregateException) { }
            lock (io) io.RemoveAll(t => t.IsCompleted);
        }

        // The player calls these when the application is paused/resumed or quits.
        public static void Pause(bool paused) => Send("OnApplicationPause", paused);

        public static void Quit() => Send("OnApplicationQuit");

        static void Send(string message, params object[] args)
        {
            foreach (Behaviour b in Lifecycle.behaviours.ToArray())
                if (b is MonoBehaviour && b.isActiveAndEnabled) Lifecycle.Call(b, message, args);
        }

        // Destroys every object and scene and sets the clock back to 0 (tests).
        public static void Reset()
        {
            foreach (GameObject go in GameObject.liveObjects.ToArray())
                if (!go.destroyed && go.transform.parentTransform == null) Lifecycle.DestroyNow(go);
            GameObject.liveObjects.Clear();
            Lifecycle.behaviours.Clear();
            Coroutines.Reset();
            while (posted.TryDequeue(out _)) { }
            lock (io) io.Clear();
            toDestroy.Clear();
            fixedBacklog = 0;
            SceneManager.Reset();
            Time.Reset();
            Input.Reset();
        }
    }
}
