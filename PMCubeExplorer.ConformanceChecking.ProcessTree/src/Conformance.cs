/*
 * Tallies conformance errors of a trace against a process tree as two separate counts, missing and
 * unexpected events, each kept per tree node and per activity name. The Add methods record one
 * event at a time. MergeWith folds another result into this one by adding counts. MultiplyWith
 * scales every count. The totals, ErrorCount and IsPerfect are recomputed from the dictionaries on
 * each read, so they always reflect the latest adds, merges and scaling.
 */
using System.Collections.Generic;
using System.Linq;
using PMCubeExplorer.ProcessModel.ProcessTree;

namespace PMCubeExplorer.ConformanceChecking.ProcessTree
{
    public class Conformance
    {
        /// <summary>
        /// Sums the inner counts over all nodes; for example, node A with {x: 2, y: 1} and node B
        /// with {x: 3} gives 6.
        /// </summary>
        public int MissingEventCount
        {
            get
            {
                int count = 0;
                foreach (var dict in MissingEvents.Values)
                    count += dict.Values.Sum();
                return count;
            }
        }

        /// <summary>
        /// Summed the same way as MissingEventCount, but over UnexpectedEvents only.
        /// </summary>
        public int UnexpectedEventsCount
        {
            get
            {
                int count = 0;
                foreach (var dict in UnexpectedEvents.Values)
                    count += dict.Values.Sum();
                return count;
            }
        }

        /// <summary>
        /// Outer key is the tree node and inner key the activity name; the Add methods start a
        /// count at 1 and raise it by one for each repeat.
        /// </summary>
        public Dictionary<IProcessTreeNode, Dictionary<string, int>> MissingEvents
        {
            get; protected set;
        }

        public Dictionary<IProcessTreeNode, Dictionary<string, int>> UnexpectedEvents
        {
            get; protected set;
        }

        /// <summary>
        /// Settable from outside and not derived from the dictionaries; MergeWith adds it and
        /// MultiplyWith scales it.
        /// </summary>
        public int ExpectedEventCount
        {
            get; set;
        }

        public Conformance()
        {
            MissingEvents = new Dictionary<IProcessTreeNode, Dictionary<string, int>>();
            UnexpectedEvents = new Dictionary<IProcessTreeNode, Dictionary<string, int>>();
            ExpectedEventCount = 0;
        }

        /// <summary>
        /// Creates the node's inner dictionary on first use, so two calls with the same node and
        /// name leave that count at 2.
        /// </summary>
        public void AddMissingEvent(IProcessTreeNode node, string eventName)
        {
            if (MissingEvents.ContainsKey(node))
            {
                if (MissingEvents[node].ContainsKey(eventName))
                {
                    MissingEvents[node][eventName]++;
                }
                else
                {
                    MissingEvents[node].Add(eventName, 1);
                }
            }
            else
            {
                var dict = new Dictionary<string, int>();
                dict.Add(eventName, 1);
                MissingEvents.Add(node, dict);
            }
        }

        /// <summary>
        /// Same counting as AddMissingEvent but into UnexpectedEvents, so the two kinds of error
        /// never mix.
        /// </summary>
        public void AddUnexpectedEvent(IProcessTreeNode node, string eventName)
        {
            if (UnexpectedEvents.ContainsKey(node))
            {
                if (UnexpectedEvents[node].ContainsKey(eventName))
                {
                    UnexpectedEvents[node][eventName]++;
                }
                else
                {
                    UnexpectedEvents[node].Add(eventName, 1);
                }
            }
            else
            {
                var dict = new Dictionary<string, int>();
                dict.Add(eventName, 1);
                UnexpectedEvents.Add(node, dict);
            }
        }

        /// <summary>
        /// Adds the other instance's counts into this one entry by entry without changing the
        /// other; this {n: {a: 1}} merged with {n: {a: 2, b: 1}} becomes {n: {a: 3, b: 1}}.
        /// </summary>
        public void MergeWith(Conformance otherConformance)
        {
            foreach (var node in otherConformance.MissingEvents.Keys)
            {
                if (MissingEvents.ContainsKey(node))
                {
                    foreach (var activity in otherConformance.MissingEvents[node].Keys.ToList())
                    {
                        if (MissingEvents[node].ContainsKey(activity))
                        {
                            MissingEvents[node][activity] += otherConformance.MissingEvents[node][activity];
                        }
                        else
                        {
                            MissingEvents[node].Add(activity, otherConformance.MissingEvents[node][activity]);
                        }
                    }
                }
                else
                {
                    // The other instance's inner dictionary is copied, so later changes to
                    // either instance stay separate.
                    MissingEvents.Add(node, new Dictionary<string, int>(otherConformance.MissingEvents[node]));
                }
            }
            foreach (var node in otherConformance.UnexpectedEvents.Keys)
            {
                if (UnexpectedEvents.ContainsKey(node))
                {
                    foreach (var activity in otherConformance.UnexpectedEvents[node].Keys.ToList())
                    {
                        if (UnexpectedEvents[node].ContainsKey(activity))
                        {
                            UnexpectedEvents[node][activity] += otherConformance.UnexpectedEvents[node][activity];
                        }
                        else
                        {
                            UnexpectedEvents[node].Add(activity, otherConformance.UnexpectedEvents[node][activity]);
                        }
                    }
                }
                else
                {
                    // Copied as with missing events, so multiplying one instance does not
                    // scale the other.
                    UnexpectedEvents.Add(node, new Dictionary<string, int>(otherConformance.UnexpectedEvents[node]));
                }
            }
            // Expected events add up like the error counts, so a merged result describes all the
            // merged traces together.
            ExpectedEventCount += otherConformance.ExpectedEventCount;
        }

        /// <summary>
        /// Depends only on the error counts; ExpectedEventCount plays no part.
        /// </summary>
        public bool IsPerfect
        {
            get
            {
                return ErrorCount == 0;
            }
        }

        public int ErrorCount
        {
            get
            {
                return UnexpectedEventsCount + MissingEventCount;
            }
        }

        /// <summary>
        /// Scales every stored count and the expected count; {a: 2} with 4 expected, times 3,
        /// becomes {a: 6} with 12 expected. A frequency of 0 leaves the keys in place with zero
        /// counts, so IsPerfect turns true while the dictionaries stay non-empty.
        /// </summary>
        public void MultiplyWith(int frequency)
        {
            foreach (var dict in MissingEvents.Values)
            {
                // The keys are copied to a list first, and each value is then rewritten through
                // the indexer.
                foreach (var activity in dict.Keys.ToList())
                {
                    dict[activity] *= frequency;
                }
            }

            foreach (var dict in UnexpectedEvents.Values)
            {
                foreach (var activity in dict.Keys.ToList())
                {
                    dict[activity] *= frequency;
                }
            }

            ExpectedEventCount *= frequency;
        }
    }
}
