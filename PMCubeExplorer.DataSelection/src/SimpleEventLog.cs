using System.Collections.Generic;
using System.Linq;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.Metadata.Concept;

namespace PMCubeExplorer.DataSelection
{
    /// <summary>
    /// An event log as its trace variants, each mapped to the number of cases that follow it.
    /// </summary>
    public class SimpleEventLog : Dictionary<SimpleTrace, int>
    {
        /// <summary>
        /// Maps each concept to the attribute that carries it, as in EventLog; null in logs that a
        /// miner splits off.
        /// </summary>
        public Dictionary<IConcept, IAttribute> Semantics { get; private set; }

        public SimpleEventLog(Dictionary<IConcept, IAttribute> semantics)
        {
            Semantics = semantics;
        }

        /// <summary>
        /// Adds count cases of the trace's variant. A variant already in the log counts them too,
        /// and takes on the trace's cases and the events of each position.
        /// </summary>
        public void AddTrace(SimpleTrace trace, int count)
        {
            if (!ContainsKey(trace))
            {
                Add(trace, count);
                return;
            }

            var variant = Keys.First(key => key.Equals(trace));
            this[variant] += count;
            variant.Cases.AddRange(trace.Cases);
            for (int i = 0; i < variant.Count; i++)
            {
                variant[i].Events.AddRange(trace[i].Events);
            }
        }

        /// <summary>
        /// Removes every variant followed by fewer than ratio of all cases, e.g. with ratio 0.1 the
        /// variants of less than 10 of 100 cases.
        /// </summary>
        public void FilterRareTraces(double ratio)
        {
            double minimum = ratio * TotalCaseCount();
            foreach (var trace in Keys.Where(key => this[key] < minimum).ToList())
            {
                Remove(trace);
            }
        }

        /// <summary>
        /// The mean number of events per case.
        /// </summary>
        public double AverageTraceLength()
        {
            return this.Sum(variant => (double)variant.Key.Count * variant.Value) / TotalCaseCount();
        }

        public int TotalCaseCount()
        {
            return Values.Sum();
        }

        /// <summary>
        /// One case per counted case of each variant, holding its events without the artificial
        /// start and end events of AugmentedEventList.
        /// </summary>
        public EventLog ToEventLog()
        {
            var eventLog = new EventLog { Cases = new List<Case>() };
            if (Semantics != null)
            {
                eventLog.Semantics = new Dictionary<IConcept, IAttribute>(Semantics);
            }

            foreach (var variant in this)
            {
                SimpleTrace trace = variant.Key;
                for (int i = 0; i < variant.Value; i++)
                {
                    var c = new Case();
                    if (i < trace.Cases.Count)
                    {
                        c.Id = trace.Cases[i].Id;
                        c.Attributes = trace.Cases[i].Attributes;
                    }
                    for (int position = 0; position < trace.Count; position++)
                    {
                        bool isArtificial = (position == 0 && trace[position].Name == AugmentedEventList.StartEventName)
                            || (position == trace.Count - 1 && trace[position].Name == AugmentedEventList.EndEventName);
                        if (!isArtificial && i < trace[position].Events.Count)
                        {
                            c.Events.Add(trace[position].Events[i]);
                        }
                    }
                    eventLog.Cases.Add(c);
                }
            }
            return eventLog;
        }
    }
}
