using System.Collections.Generic;
using PMCubeExplorer.Commons.Types;
using PMCubeExplorer.DataSelection.Classifier;

namespace PMCubeExplorer.DataSelection
{
    /// <summary>
    /// The variants of a cell's event log under a classifier, with the task relations the miners
    /// read. Every count is weighted by the number of cases of the variant.
    /// </summary>
    public class LogMetrics : ILogMetrics
    {
        public SimpleEventLog SimpleEventLog { get; private set; }

        /// <summary>
        /// The labels in the order they first occur, including the artificial "start" and "end".
        /// </summary>
        public List<string> Tasks { get; private set; }

        public Dictionary<string, int> EventCount { get; private set; }

        /// <summary>
        /// How often b follows a directly (a, b).
        /// </summary>
        public IntTaskMatrix DirectFollowers { get; private set; }

        /// <summary>
        /// How often b follows a anywhere later in a trace (a, b).
        /// </summary>
        public IntTaskMatrix DirectOrIndirectFollowers { get; private set; }

        /// <summary>
        /// How often the pattern a b a occurs, counted at (a, b).
        /// </summary>
        public IntTaskMatrix LengthTwoLoops { get; private set; }

        public HashSet<string> StartEvents { get; private set; }

        public HashSet<string> EndEvents { get; private set; }

        /// <summary>
        /// Labels each case's events with the classifier, between an artificial start and end
        /// event, and counts the cases of each resulting variant.
        /// </summary>
        public void Init(EventLog eventLog, IClassifier classifier)
        {
            var log = new SimpleEventLog(eventLog.Semantics);
            foreach (Case c in eventLog.Cases)
            {
                var events = new AugmentedEventList(c.Events, classifier);
                SimpleTrace trace = c.ToSimpleTrace(classifier);
                trace.Insert(0, ToSimpleEvent(events.GetEventByIndex(0), classifier));
                trace.Add(ToSimpleEvent(events.GetEventByIndex(events.Count - 1), classifier));
                log.AddTrace(trace, 1);
            }
            Init(log);
        }

        public void Init(SimpleEventLog log)
        {
            SimpleEventLog = log;
            Tasks = new List<string>();
            EventCount = new Dictionary<string, int>();
            StartEvents = new HashSet<string>();
            EndEvents = new HashSet<string>();
            foreach (SimpleTrace trace in log.Keys)
            {
                foreach (SimpleEvent simpleEvent in trace)
                {
                    if (!EventCount.ContainsKey(simpleEvent.Name))
                    {
                        Tasks.Add(simpleEvent.Name);
                        EventCount.Add(simpleEvent.Name, 0);
                    }
                }
            }

            DirectFollowers = new IntTaskMatrix(Tasks);
            DirectOrIndirectFollowers = new IntTaskMatrix(Tasks);
            LengthTwoLoops = new IntTaskMatrix(Tasks);
            foreach (var variant in log)
            {
                SimpleTrace trace = variant.Key;
                int cases = variant.Value;
                if (trace.Count == 0)
                {
                    continue;
                }
                StartEvents.Add(trace[0].Name);
                EndEvents.Add(trace[trace.Count - 1].Name);
                for (int i = 0; i < trace.Count; i++)
                {
                    string name = trace[i].Name;
                    EventCount[name] += cases;
                    for (int j = i + 1; j < trace.Count; j++)
                    {
                        DirectOrIndirectFollowers.Increment(name, trace[j].Name, cases);
                    }
                    if (i + 1 < trace.Count)
                    {
                        DirectFollowers.Increment(name, trace[i + 1].Name, cases);
                    }
                    if (i + 2 < trace.Count && trace[i + 2].Name == name && trace[i + 1].Name != name)
                    {
                        LengthTwoLoops.Increment(name, trace[i + 1].Name, cases);
                    }
                }
            }
        }

        private static SimpleEvent ToSimpleEvent(Event evt, IClassifier classifier)
        {
            var simpleEvent = new SimpleEvent(evt.GetLabel(classifier));
            simpleEvent.AddEvent(evt);
            return simpleEvent;
        }
    }
}
