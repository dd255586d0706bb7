// Stand-in for the Spine runtime's Spine.AnimationState and Spine.TrackEntry (plug-in stand-in, see README).
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        internal string animationName;
        internal bool loop;
        internal bool completedOnce;

        public float TimeScale = 1f;

        // Raised each time the animation reaches its end (once per loop).
        public event AnimationState.TrackEntryDelegate Complete;

        internal void RaiseComplete()
        {
            completedOnce = true;
            Complete?.Invoke(this);
        }
    }

    // The stand-in has no skeleton data, so every animation lasts no time: it reaches its end at the next update
    // (a looping one at every update).
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        // Replaces what plays on the track.
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry { animationName = animationName, loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        // Advances every track by delta seconds; a track whose time does not move (time scale 0) stays where it is.
        public void Update(float delta)
        {
            foreach (var entry in new List<TrackEntry>(tracks.Values))
            {
                if (delta * entry.TimeScale <= 0f) continue;
                if (entry.loop || !entry.completedOnce) entry.RaiseComplete();
            }
        }
    }
}
