/*
 * A node of the annotated transition system, identified by name. Its Annotations map each observed
 * value to the number of traces that showed it.
 */
using System.Collections.Generic;

namespace PMCubeExplorer.Diff.LogDiff
{
    /// <summary>
    /// Equality is by name only, and GetHashCode is derived from the name as well.
    /// </summary>
    public class State
    {
        public string Name { get; private set; }

        public Dictionary<double, int> Annotations { get; set; }

        public State(string name)
        {
            Name = name;
            Annotations = new Dictionary<double, int>();
        }

        public override bool Equals(object obj)
        {
            if (obj is State)
            {
                return ((State)obj).Name == Name;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return Name == null ? 0 : Name.GetHashCode();
        }

        /// <summary>
        /// Repeated values accumulate: adding 1 with 3 and then 1 with 2 leaves {1:5}.
        /// </summary>
        public void AddAnnotation(double value, int frequency)
        {
            if (Annotations.ContainsKey(value))
            {
                Annotations[value] += frequency;
                return;
            }

            Annotations.Add(value, frequency);
        }
    }
}
