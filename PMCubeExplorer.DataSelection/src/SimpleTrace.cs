using System;
using System.Collections.Generic;
using System.Linq;

namespace PMCubeExplorer.DataSelection
{
    /// <summary>
    /// A trace variant: the sequence of event labels shared by one or more cases. Traces equal by
    /// their labels, so a trace is the key of its variant in a SimpleEventLog.
    /// </summary>
    public class SimpleTrace : List<SimpleEvent>
    {
        /// <summary>
        /// The cases that follow this variant; case i owns the i-th event of every SimpleEvent.
        /// </summary>
        internal List<Case> Cases { get; private set; }

        public SimpleTrace()
        {
            Cases = new List<Case>();
        }

        private SimpleTrace(IEnumerable<SimpleEvent> events) : this()
        {
            AddRange(events);
        }

        public void AddCase(Case c)
        {
            Cases.Add(c);
        }

        public SimpleTrace Copy()
        {
            var copy = new SimpleTrace(this);
            copy.Cases.AddRange(Cases);
            return copy;
        }

        /// <summary>
        /// The events from index start up to, not including, index end.
        /// </summary>
        public SimpleTrace Subtrace(int start, int end)
        {
            return new SimpleTrace(GetRange(start, end - start));
        }

        /// <summary>
        /// Cuts the trace before every event whose label is one of the activities; events before the
        /// first such event form the first piece. E.g. a b a c split at {a} gives [a b], [a c].
        /// </summary>
        public List<SimpleTrace> SplitByActivity(HashSet<string> activities)
        {
            var result = new List<SimpleTrace>();
            foreach (var simpleEvent in this)
            {
                if (result.Count == 0 || activities.Contains(simpleEvent.Name))
                {
                    result.Add(new SimpleTrace());
                }
                result[result.Count - 1].Add(simpleEvent);
            }
            return result;
        }

        /// <summary>
        /// Removes the first event with the label; false if there is none.
        /// </summary>
        public bool RemoveFirstOccurence(string name)
        {
            int index = FindIndex(simpleEvent => simpleEvent.Name == name);
            if (index < 0)
            {
                return false;
            }
            RemoveAt(index);
            return true;
        }

        public List<SimpleEvent> ToSimpleEvenList()
        {
            return new List<SimpleEvent>(this);
        }

        public override bool Equals(object obj)
        {
            var other = obj as SimpleTrace;
            return other != null && this.SequenceEqual(other);
        }

        public override int GetHashCode()
        {
            var hash = new HashCode();
            foreach (var simpleEvent in this)
            {
                hash.Add(simpleEvent.Name);
            }
            return hash.ToHashCode();
        }
    }
}
