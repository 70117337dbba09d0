/*
 * Holds one transition between two merged states, with each log's case counts and a p-value and an
 * effect size that are filled in after construction. ToString renders it through the names of its
 * states.
 */
using System.Collections.Generic;

namespace PMCubeExplorer.ProcessModel.MergedATS
{
    /// <summary>
    /// A transition of both logs' transition systems, annotated like MergedState.
    /// </summary>
    public class MergedTransition
    {
        public MergedState From { get; private set; }

        public MergedState To { get; private set; }

        public string Activity { get; private set; }

        public Dictionary<double, int> Annotation1 { get; private set; }

        public Dictionary<double, int> Annotation2 { get; private set; }

        /// <summary>
        /// Has a public setter, unlike the members set by the constructor, and stays 0 until
        /// someone assigns it.
        /// </summary>
        public double StatisticalPValue { get; set; }

        public double EffectSize { get; set; }

        public MergedTransition(MergedState from, MergedState to, string activity, Dictionary<double, int> annotation1, Dictionary<double, int> annotation2)
        {
            From = from;
            To = to;
            Activity = activity;
            Annotation1 = annotation1;
            Annotation2 = annotation2;
        }

        public override string ToString()
        {
            // Each state prints as its Name, so states A and B with activity x give "A -x-> B".
            return From + " -" + Activity + "-> " + To;
        }
    }
}
