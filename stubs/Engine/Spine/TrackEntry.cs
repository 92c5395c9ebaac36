// Stand-in for spine-csharp's TrackEntry: one animation playing (or queued) on a track; its ToString() is the animation's name.
namespace Spine
{
    public class TrackEntry
    {
        internal readonly string AnimationName;
        internal readonly bool Loop;
        internal readonly float Duration;
        internal float Time;       // seconds played
        internal float Delay;      // seconds after the start of the entry before it, when this one takes over
        internal TrackEntry next;

        internal TrackEntry(string animationName, bool loop, float duration)
        {
            AnimationName = animationName;
            Loop = loop;
            Duration = duration;
        }

        public override string ToString() { return AnimationName; }
    }
}
