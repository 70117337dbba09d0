using System.Collections.Generic;

namespace PMCubeExplorer.DataSelection
{
    /// <summary>
    /// A position of a trace variant: the label of its events, and the event of each case that
    /// follows the variant (in the order of the cases). Events equal by label.
    /// </summary>
    public class SimpleEvent
    {
        public string Name { get; private set; }

        public List<Event> Events { get; private set; }

        public SimpleEvent(string name)
        {
            Name = name;
            Events = new List<Event>();
        }

        public void AddEvent(Event evt)
        {
            Events.Add(evt);
        }

        public override bool Equals(object obj)
        {
            var other = obj as SimpleEvent;
            return other != null && Name == other.Name;
        }

        public override int GetHashCode()
        {
            return Name == null ? 0 : Name.GetHashCode();
        }
    }
}
