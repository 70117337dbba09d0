/*
 * A labelled edge between two States, carrying an Annotations map from observed value to trace
 * count that AddAnnotation fills the same way as State.
 */
using System.Collections.Generic;

namespace PMCubeExplorer.Diff.LogDiff
{
    public class Transition
    {
        public State From { get; set; }

        public State To { get; set; }

        public string Activity { get; set; }

        public Dictionary<double, int> Annotations { get; set; }

        public Transition(State from, State to, string activity)
        {
            From = from;
            To = to;
            Activity = activity;
            Annotations = new Dictionary<double, int>();
        }

        public override bool Equals(object obj)
        {
            var t = obj as Transition;
            if (t != null)
            {
                // From and To are compared with ==, which is reference equality for State because
                // it overloads no operator. Two transitions between same-named but distinct State
                // instances are therefore unequal.
                return t.From == From && t.To == To && t.Activity == Activity;
            }

            return false;
        }

        /// <summary>
        /// The hash is derived from the activity, so transitions that are equal share it.
        /// </summary>
        public override int GetHashCode()
        {
            return Activity == null ? 0 : Activity.GetHashCode();
        }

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
