// Stand-in for Unity's UnityEngine.AsyncOperation (engine stand-in, see README): finished by the engine stand-in on a later frame.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        bool done;
        Action<AsyncOperation> onCompleted;

        public bool isDone => done;
        public float progress { get; internal set; }

        public event Action<AsyncOperation> completed
        {
            add { if (done) value(this); else onCompleted += value; }
            remove { onCompleted -= value; }
        }

        // Marks the operation finished and tells the listeners (called by the stand-ins).
        protected internal void Complete()
        {
            if (done) return;
            done = true;
            progress = 1f;
            Action<AsyncOperation> listeners = onCompleted;
            onCompleted = null;
            listeners?.Invoke(this);
        }
    }
}
