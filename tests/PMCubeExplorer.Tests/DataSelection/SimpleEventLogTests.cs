/*
 * Checks that a SimpleEventLog merges traces with the same labels into one variant, adding their
 * counts and the events behind each position, and that it drops rare variants. Also checks that
 * SimpleTrace splits, cuts, copies and compares by labels without changing the trace it came from.
 */
using System.Collections.Generic;
using System.Linq;
using PMCubeExplorer.DataSelection;
using Xunit;

namespace PMCubeExplorer.Tests.DataSelection
{
    public class SimpleEventLogTests
    {
        private static SimpleTrace Trace(string labels)
        {
            var trace = new SimpleTrace();
            trace.AddRange(labels.Split(' ').Select(label => new SimpleEvent(label)));
            return trace;
        }

        private static string Names(IEnumerable<SimpleEvent> trace)
        {
            return string.Join(" ", trace.Select(e => e.Name));
        }

        [Fact]
        public void VariantsMergeByLabelsAndRareOnesAreFilteredOut()
        {
            var log = new SimpleEventLog(null);
            var first = Trace("a b");
            first[0].AddEvent(new Event { Id = "1" });
            log.AddTrace(first, 1);
            var again = Trace("a b");
            again[0].AddEvent(new Event { Id = "2" });
            // Same labels as the first trace: the counts add up to 1 + 5 = 6, and position 0 keeps
            // both events.
            log.AddTrace(again, 5);
            log.AddTrace(Trace("a c d"), 3);
            log.AddTrace(Trace("b"), 1);

            Assert.Equal(3, log.Count);
            Assert.Equal(6, log[Trace("a b")]);
            Assert.Equal(new[] { "1", "2" }, log.Keys.First()[0].Events.Select(e => e.Id));
            Assert.Equal(10, log.TotalCaseCount());
            // Trace lengths are weighted by counts: (12 + 9 + 1) / 10 = 2.2.
            Assert.Equal((2 * 6 + 3 * 3 + 1) / 10.0, log.AverageTraceLength());
            // Separate SimpleEvent instances with the same name are equal as dictionary keys.
            Assert.True(new Dictionary<SimpleEvent, int> { { new SimpleEvent("a"), 1 } }.ContainsKey(new SimpleEvent("a")));

            // b covers 1 of 10 cases, 0.1, which is below 0.2, so it is removed; a c d covers 0.3
            // and stays.
            log.FilterRareTraces(0.2);

            Assert.Equal(new[] { "a b", "a c d" }, log.Keys.Select(Names));
        }

        [Fact]
        public void TracesSplitCutAndLoseEventsWithoutChangingTheVariant()
        {
            var trace = Trace("start a b a c end");

            // Each a starts a new segment; an activity that never occurs leaves one segment
            // holding the whole trace.
            Assert.Equal(new[] { "start", "a b", "a c end" }, trace.SplitByActivity(new HashSet<string> { "a" }).Select(Names));
            Assert.Equal(new[] { "start a b a c end" }, trace.SplitByActivity(new HashSet<string> { "x" }).Select(Names));

            // From index 1 up to, but not including, 4.
            var sub = trace.Subtrace(1, 4);
            Assert.Equal("a b a", Names(sub));
            Assert.True(sub.RemoveFirstOccurence("a"));
            Assert.False(sub.RemoveFirstOccurence("x"));
            Assert.Equal("b a", Names(sub));
            // Removing from the subtrace left the source trace unchanged.
            Assert.Equal("start a b a c end", Names(trace));

            var reversed = trace.Copy();
            reversed.Reverse();
            Assert.Equal("end c a b a start", Names(reversed));
            Assert.NotEqual(trace, reversed);
            // Equality follows the labels in order: a trace built anew from the same labels is
            // equal, and the reversed copy is not.
            Assert.Equal(trace, Trace("start a b a c end"));
        }
    }
}
