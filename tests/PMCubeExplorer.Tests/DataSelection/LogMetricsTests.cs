/*
 * Builds small event logs from case strings and checks how LogMetrics turns them into variants
 * framed by artificial start and end events, task lists, event counts and follower matrices. It
 * does this for an activity classifier and a department classifier. It also checks that the
 * variants convert back to the original cases. Mean durations between directly following tasks are
 * taken from the events' times, which are found through the Timestamp concept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.DataSelection.Classifier;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.Metadata.Concept;
using Xunit;

namespace PMCubeExplorer.Tests.DataSelection
{
    public class LogMetricsTests
    {
        internal static readonly SimpleAttribute Activity = new SimpleAttribute("activity") { Type = "System.String" };
        private static readonly SimpleAttribute Time = new SimpleAttribute("time_stamp") { Type = "System.DateTime" };
        private static readonly Dimension Department = new Dimension { Name = "Department", Type = "System.String" };

        /// <summary>
        /// An event log as the OLAP query's parser gives it: events keyed by the cube's attributes
        /// (a is Sales' work, every other activity Stock's). A case is written as its labels, one
        /// minute apart ("a b c") or at the given minutes ("a@0 b@10"); "*n" makes n such cases.
        /// </summary>
        internal static EventLog Log(params string[] cases)
        {
            var log = new EventLog { Cases = new List<Case>() };
            // The Timestamp concept is mapped to the time attribute, which is how duration metrics
            // find each event's time.
            log.Semantics.Add(new Timestamp(), Time);
            foreach (var variant in cases.Select(item => item.Split('*')))
            {
                // The number after * repeats the case; without it the case occurs once.
                for (int n = variant.Length > 1 ? int.Parse(variant[1]) : 1; n > 0; n--)
                {
                    // Ids count cases across the whole log, so they run case1, case2 and so on in
                    // the order written, repeats included.
                    var c = new Case { Id = "case" + (log.Cases.Count + 1) };
                    foreach (var entry in variant[0].Split(' ').Select(item => item.Split('@')))
                    {
                        // An event id is the case id followed by the event's position, counted
                        // from 0.
                        var e = new Event { Id = c.Id + "." + c.Events.Count };
                        e.Attributes.Add(Activity, entry[0]);
                        e.Attributes.Add(Department, entry[0] == "a" ? "Sales" : "Stock");
                        // Without an @ minute, the event's position gives the minute, so a b c
                        // lies at minutes 0, 1 and 2.
                        e.Attributes.Add(Time, new DateTime(2024, 1, 1).AddMinutes(entry.Length > 1 ? int.Parse(entry[1]) : c.Events.Count));
                        c.Events.Add(e);
                    }
                    log.Cases.Add(c);
                }
            }
            return log;
        }

        /// <summary>A cell's log metrics as the classifier operation makes them (variants between start and end).</summary>
        internal static LogMetrics Cell(params string[] cases)
        {
            var metrics = new LogMetrics();
            metrics.Init(Log(cases), new SimpleAttributeClassifier(Activity));
            return metrics;
        }

        private static string Names(SimpleTrace trace)
        {
            return string.Join(" ", trace.Select(e => e.Name));
        }

        [Fact]
        public void ClassifiersTurnTheCasesIntoVariantsAndTaskRelations()
        {
            // Four cases make three variants; a b a c holds the only repeated activity.
            var log = Log("a b c", "a b c", "a c b", "a b a c");

            var metrics = new LogMetrics();
            metrics.Init(log, new SimpleAttributeClassifier(Activity));

            Assert.Equal(new[] { "start a b c end", "start a c b end", "start a b a c end" }, metrics.SimpleEventLog.Keys.Select(Names));
            Assert.Equal(new[] { 2, 1, 1 }, metrics.SimpleEventLog.Values);
            Assert.Equal(new[] { "start", "a", "b", "c", "end" }, metrics.Tasks);
            // a occurs 2 + 1 + 2 = 5 times; end occurs once per case.
            Assert.Equal(5, metrics.EventCount["a"]);
            Assert.Equal(4, metrics.EventCount["end"]);
            Assert.Equal(4, metrics.DirectFollowers.GetValue("start", "a"));
            // a comes directly before b in both a b c cases and in a b a c: 3.
            Assert.Equal(3, metrics.DirectFollowers.GetValue("a", "b"));
            Assert.Equal(1, metrics.DirectFollowers.GetValue("b", "a"));
            Assert.Equal(0, metrics.DirectFollowers.GetValue("a", "a"));
            // Counted once per case: b precedes c in both a b c cases and in a b a c, but not in a
            // c b, so 3.
            Assert.Equal(3, metrics.DirectOrIndirectFollowers.GetValue("b", "c"));
            // a follows a only in a b a c.
            Assert.Equal(1, metrics.DirectOrIndirectFollowers.GetValue("a", "a"));
            Assert.Equal(4, metrics.DirectOrIndirectFollowers.GetValue("start", "end"));
            Assert.Equal(0, metrics.DirectOrIndirectFollowers.GetValue("end", "start"));
            // A length-two loop x y x is counted at (x, y): a b a gives (a, b) = 1, and there is
            // no b a b.
            Assert.Equal(1, metrics.LengthTwoLoops.GetValue("a", "b"));
            Assert.Equal(0, metrics.LengthTwoLoops.GetValue("b", "a"));
            Assert.Equal(new[] { "start" }, metrics.StartEvents);
            Assert.Equal(new[] { "end" }, metrics.EndEvents);
            // each position of a variant holds the event of every case that follows it
            var first = metrics.SimpleEventLog.Keys.First();
            // Position 2 is b, one past its index in the case because start comes first. It holds
            // the b events of case1 and case2.
            Assert.Equal(new[] { log.Cases[0].Events[1], log.Cases[1].Events[1] }, first[2].Events);

            var byDepartment = new LogMetrics();
            byDepartment.Init(log, new DimensionAttributeClassifier(Department));

            // By department, a b c and a c b both become Sales Stock Stock, so that variant counts
            // 3 cases.
            Assert.Equal(new[] { "start Sales Stock Stock end", "start Sales Stock Sales Stock end" }, byDepartment.SimpleEventLog.Keys.Select(Names));
            Assert.Equal(new[] { 3, 1 }, byDepartment.SimpleEventLog.Values);
            Assert.Equal(new[] { "start", "Sales", "Stock", "end" }, byDepartment.Tasks);
            // Stock directly follows Stock once in each of those three cases.
            Assert.Equal(3, byDepartment.DirectFollowers.GetValue("Stock", "Stock"));
            // Sales Stock Sales Stock contains Stock Sales Stock, which is counted at (Stock,
            // Sales).
            Assert.Equal(1, byDepartment.LengthTwoLoops.GetValue("Stock", "Sales"));

            // the cases come back as they were, without the artificial events
            var back = byDepartment.SimpleEventLog.ToEventLog();
            Assert.Equal(new[] { "case1", "case2", "case3", "case4" }, back.Cases.Select(c => c.Id));
            // case3 comes back with its events in its own order, a c b, although it shares a
            // variant with a b c.
            Assert.Equal(log.Cases[2].Events, back.Cases[2].Events);
            // The time attribute's mapping survives the round trip.
            Assert.Same(Time, back.Semantics.Values.Single());
        }

        [Fact]
        public void MeanDurationPairsTheEventsOfEachCaseThroughTheTimestampConcept()
        {
            // The minutes are given explicitly; the third case has a before c before b.
            var metrics = Cell("a@0 b@10 c@40", "a@0 b@30 c@40", "a@5 c@6 b@8");

            var durations = AdvancedLogMetrics.MeanRelationDuration(metrics.SimpleEventLog, metrics.Tasks);

            // a directly precedes b only in the first two cases: (10 + 30) / 2 = 20. The third
            // case's a to b is not direct and does not count.
            Assert.Equal(TimeSpan.FromMinutes(20), durations.GetValue("a", "b"));
            // b to c: (30 + 10) / 2 = 20.
            Assert.Equal(TimeSpan.FromMinutes(20), durations.GetValue("b", "c"));
            // Only the third case has a directly before c, 1 minute apart.
            Assert.Equal(TimeSpan.FromMinutes(1), durations.GetValue("a", "c"));
            // The artificial start gives a zero duration.
            Assert.Equal(TimeSpan.Zero, durations.GetValue("start", "a"));
        }
    }
}
