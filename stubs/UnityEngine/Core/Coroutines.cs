// Stand-in for Unity's coroutine scheduler, UnityEngine.Coroutine and the yield instructions (engine stand-in, see README).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, EndOfFrame, Fixed, Routine, Operation }
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Wait wait;
        internal int waitFrame;
        internal double resumeTime;
        internal Coroutine waitRoutine;
        internal AsyncOperation waitOperation;
        internal Coroutine() { }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.destroyed || !owner.attachedObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, root = routine };
            c.stack.Push(routine);
            running.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in running.ToArray())
                if (ReferenceEquals(c.owner, owner)) Finish(c);
        }

        internal static void Reset() => running.Clear();

        static void Finish(Coroutine c)
        {
            if (c.done) return;
            c.done = true;
            running.Remove(c);
            foreach (Coroutine w in running.ToArray())
                if (!w.done && w.wait == Coroutine.Wait.Routine && w.waitRoutine == c) Advance(w);
        }

        // Runs the coroutine until its next yield and records what it waits for.
        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e, c.owner); Finish(c); return; }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                c.waitFrame = Time.frameCount;
                switch (y)
                {
                    case null: c.wait = Coroutine.Wait.Frame; return;
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    case Coroutine other:
                        if (other.done) continue;
                        c.wait = Coroutine.Wait.Routine; c.waitRoutine = other; return;
                    case AsyncOperation op:
                        if (op.isDone) { c.wait = Coroutine.Wait.Frame; return; }
                        c.wait = Coroutine.Wait.Operation; c.waitOperation = op; return;
                    case WaitForSeconds ws: c.wait = Coroutine.Wait.Seconds; c.resumeTime = Time.timeD + ws.seconds; return;
                    case WaitForEndOfFrame _: c.wait = Coroutine.Wait.EndOfFrame; return;
                    case WaitForFixedUpdate _: c.wait = Coroutine.Wait.Fixed; return;
                    default: c.wait = Coroutine.Wait.Frame; return;
                }
            }
        }

        static bool Ready(Coroutine c, Coroutine.Wait phase)
        {
            switch (c.wait)
            {
                // Resumes in this frame's pass right after LateUpdate; Unity resumes after the
                // frame is rendered.
                case Coroutine.Wait.EndOfFrame: return phase == Coroutine.Wait.EndOfFrame;
                case Coroutine.Wait.Fixed: return phase == Coroutine.Wait.Fixed && Time.frameCount > c.waitFrame;
                case Coroutine.Wait.Frame: return phase == Coroutine.Wait.Frame && Time.frameCount > c.waitFrame;
                case Coroutine.Wait.Seconds: return phase == Coroutine.Wait.Frame && Time.frameCount > c.waitFrame && Time.timeD >= c.resumeTime - 1e-6;
                case Coroutine.Wait.Routine: return phase == Coroutine.Wait.Frame && c.waitRoutine.done;
                case Coroutine.Wait.Operation: return phase == Coroutine.Wait.Frame && c.waitOperation.isDone;
            }
            return false;
        }

        // One pass of the scheduler for a phase of the frame (Frame = after Update).
        internal static void Tick(Coroutine.Wait phase)
        {
            var ready = new List<Coroutine>();
            foreach (Coroutine c in running)
                if (!c.done && Ready(c, phase)) ready.Add(c);
            foreach (Coroutine c in ready)
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.attachedObject.activeInHierarchy) { Finish(c); continue; }
                Advance(c);
            }
        }
    }
}
