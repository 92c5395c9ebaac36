// Stand-in for spine-csharp's AnimationState: plays animations set or queued on tracks on the frame clock and raises Start, End, Complete and Event.
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        public delegate void StartEndDelegate(AnimationState state, int trackIndex);
        public delegate void EventDelegate(AnimationState state, int trackIndex, Spine.Event e);
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        // Settings standing in for the skeleton data, which is not here: every animation lasts AnimationDuration seconds
        // and raises the events listed under its name in AnimationEvents.
        public static float AnimationDuration = 1f;
        public static Dictionary<string, Spine.Event[]> AnimationEvents = new Dictionary<string, Spine.Event[]>();

        public event StartEndDelegate Start;
        public event StartEndDelegate End;
        public event CompleteDelegate Complete;
        public event EventDelegate Event;

        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        // Plays the animation on the track now, ending the one playing there and dropping those queued.
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry(animationName, loop, AnimationDuration);
            SetCurrent(trackIndex, entry);
            return entry;
        }

        // Queues the animation after the last one on the track, delay seconds after that one starts
        // (delay <= 0: when it ends, plus delay); on an empty track it plays now.
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry entry = new TrackEntry(animationName, loop, AnimationDuration);
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                SetCurrent(trackIndex, entry);
                return entry;
            }
            while (last.next != null) last = last.next;
            entry.Delay = delay <= 0f ? delay + last.Duration : delay;
            if (entry.Delay < 0f) entry.Delay = 0f;
            last.next = entry;
            return entry;
        }

        public void Update(float delta)
        {
            int count = tracks.Count;
            for (int i = 0; i < count; i++)
            {
                TrackEntry current = tracks[i];
                if (current == null) continue;
                float last = current.Time;
                current.Time += delta;
                float now = current.Time;

                RaiseEvents(i, current, last, now);
                if (tracks[i] != current) continue;

                float d = current.Duration;
                bool completed = d <= 0f || (current.Loop ? (int)(last / d) < (int)(now / d) : last < d && now >= d);
                if (completed && Complete != null) Complete(this, i, d > 0f ? (int)(now / d) : 1);
                if (tracks[i] != current) continue;

                if (current.next != null)
                {
                    if (now >= current.next.Delay)
                    {
                        TrackEntry next = current.next;
                        SetCurrent(i, next);
                        next.Time = now - next.Delay;
                    }
                }
                else if (!current.Loop && now >= d)
                {
                    // a non-looping animation with nothing after it ends when it reaches its end
                    if (End != null) End(this, i);
                    if (tracks[i] == current) tracks[i] = current.next;   // anything queued while it ended plays next
                    if (tracks[i] != null && Start != null) Start(this, i);
                }
            }
        }

        void SetCurrent(int trackIndex, TrackEntry entry)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            TrackEntry current = tracks[trackIndex];
            if (current != null)
            {
                current.next = null;
                if (End != null) End(this, trackIndex);
            }
            tracks[trackIndex] = entry;
            if (Start != null) Start(this, trackIndex);
        }

        void RaiseEvents(int trackIndex, TrackEntry entry, float last, float now)
        {
            Spine.Event[] events;
            if (Event == null || !AnimationEvents.TryGetValue(entry.AnimationName, out events)) return;
            float d = entry.Duration;
            foreach (Spine.Event e in events)
            {
                // the event's time in each pass of the animation between last and now
                for (float t = e.Time; t < now; t += d)
                {
                    if (t >= last) Event(this, trackIndex, e);
                    if (!entry.Loop || d <= 0f) break;
                }
            }
        }
    }
}
