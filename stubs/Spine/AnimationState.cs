// Plain stand-in for the Spine runtime's animation state (spine-csharp): it poses nothing, but Update advances each
// track's time and fires the Complete callback that the game's state machines wait for. With no skeleton files,
// animations have no events: the Event callback never fires.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class EventData
    {
        public string Name { get; private set; }

    }

    public class Event
    {
        public EventData Data { get; private set; }
    }

    public class Animation
    {
        public string name;
        public float duration;

        public string Name { get { return name; } }

        public Animation(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }
    }

    public class TrackEntry
    {
        public Animation animation;
        public int trackIndex;
        public bool loop;
        public float timeScale = 1f;
        public float trackTime;
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        public event TrackEntryDelegate Start;
        public event TrackEntryDelegate Complete;
        public event TrackEntryEventDelegate Event;

        public float TimeScale { get; set; }

        private readonly SkeletonData data;
        private readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public AnimationState(SkeletonData data)
        {
            this.data = data;
            TimeScale = 1f;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            // This stub's SkeletonData makes an animation for any unknown name, so the lookup
            // never gives null. spine-csharp's SetAnimation throws ArgumentException for a name
            // its skeleton data lacks.
            TrackEntry entry = new TrackEntry { animation = data.FindAnimation(animationName), trackIndex = trackIndex, loop = loop };
            tracks[trackIndex] = entry;
            if (Start != null)
            {
                Start(entry);
            }
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            TrackEntry entry;
            tracks.TryGetValue(trackIndex, out entry);
            return entry;
        }

        public void ClearTracks()
        {
            tracks.Clear();
        }

        public void Update(float delta)
        {
            foreach (TrackEntry entry in new List<TrackEntry>(tracks.Values))
            {
                float last = entry.trackTime;
                entry.trackTime += delta * TimeScale * entry.timeScale;
                float duration = entry.animation.duration;
                if (GetCurrent(entry.trackIndex) == entry && Passed(duration, last, entry, duration) && Complete != null)
                {
                    Complete(entry);
                }
            }
        }

        // Whether the entry's time went past the animation time t (once, or once a loop when looping).
        private static bool Passed(float t, float last, TrackEntry entry, float duration)
        {
            if (!entry.loop || duration <= 0f)
            {
                return last < t && t <= entry.trackTime;
            }
            return Math.Floor((entry.trackTime - t) / duration) > Math.Floor((last - t) / duration);
        }
    }
}
