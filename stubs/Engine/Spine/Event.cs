// Stand-in for spine-csharp's Event: a named event at a time on an animation's timeline, with its int value.
namespace Spine
{
    public class Event
    {
        internal readonly string Name;
        internal readonly float Time;   // seconds into the animation
        public int Int;

        public Event(string name, float time, int intValue)
        {
            Name = name;
            Time = time;
            Int = intValue;
        }

        public override string ToString() { return Name; }
    }
}
