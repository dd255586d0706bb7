// Stand-in for spine-unity's Spine.Unity.SkeletonGraphic and WaitForSpineAnimationComplete (plug-in stand-in, see README).
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    // A UI skeleton: its AnimationState advances every frame by the frame time (unscaled when
    // unscaledTime is set) times timeScale.
    public class SkeletonGraphic : MaskableGraphic
    {
        public float timeScale = 1f;
        public bool unscaledTime;

        readonly AnimationState state = new AnimationState();

        public AnimationState AnimationState => state;

        protected virtual void Update() => state.Update((unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * timeScale);
    }

    // Yielded in a coroutine: waits until the track entry completes.
    public class WaitForSpineAnimationComplete : IEnumerator
    {
        bool completed;

        public WaitForSpineAnimationComplete(TrackEntry trackEntry)
        {
            trackEntry.Complete += OnComplete;
        }

        void OnComplete(TrackEntry trackEntry)
        {
            completed = true;
            trackEntry.Complete -= OnComplete;
        }

        public object Current => null;

        public bool MoveNext() => !completed;

        public void Reset() { }
    }
}
