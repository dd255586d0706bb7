// Stand-in for Unity's UnityEngine.Video.VideoPlayer and VideoClip: a clip plays as a short movie of about one second of virtual time (engine stand-in, see README).
using System.Collections.Generic;

namespace UnityEngine.Video
{
    public class VideoClip : Object { }

    public class VideoPlayer : Behaviour
    {
        const float ClipSeconds = 1f, FrameRate = 30f;
        static readonly List<VideoPlayer> Running = new List<VideoPlayer>();
        static VideoPlayer() { EngineLoop.FixedUpdateHook += Tick; }

        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler prepareCompleted;
        public event EventHandler loopPointReached;

        double time;
        bool preparing;

        public VideoClip clip { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }

        public long frame
        {
            get => (long)(time * FrameRate);
            set => time = value / FrameRate;
        }

        public void Prepare()
        {
            if (clip == null || isPrepared || preparing) return;
            preparing = true;
            Track();
        }

        public void Play()
        {
            if (clip == null) return;
            if (!isPrepared) Prepare();
            isPlaying = true;
            Track();
        }

        void Track() { lock (Running) if (!Running.Contains(this)) Running.Add(this); }

        // One frame of the movie: preparation ends a frame after it starts, playback runs to the loop point and stops there.
        static void Tick()
        {
            List<VideoPlayer> players;
            lock (Running) { Running.RemoveAll(p => p == null); players = new List<VideoPlayer>(Running); }
            foreach (var p in players)
            {
                if (p.clip == null) { p.isPlaying = p.preparing = p.isPrepared = false; lock (Running) Running.Remove(p); continue; }
                if (p.preparing)
                {
                    p.preparing = false;
                    p.isPrepared = true;
                    p.prepareCompleted?.Invoke(p);
                    continue;
                }
                if (!p.isPlaying || !p.enabled || !p.gameObject.activeInHierarchy) continue;
                p.time += Time.deltaTime;
                if (p.time < ClipSeconds) continue;
                p.time = ClipSeconds;
                p.isPlaying = false;
                lock (Running) Running.Remove(p);
                p.loopPointReached?.Invoke(p);
            }
        }
    }
}
