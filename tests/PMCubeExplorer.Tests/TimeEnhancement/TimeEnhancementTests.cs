/*
 * Checks the time enhancement plug-in that the plug-in manager returns for a process map's type.
 * It annotates a cloned three-activity cycle with the waiting times between activities, taken from
 * a cell's log in which "@" gives each event an offset in minutes. It then runs once more on a map
 * with a self-loop, and the test also asserts the edge statistics and the error for an unsupported
 * type.
 */
using System;
using System.Linq;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.DataSelection.Classifier;
using PMCubeExplorer.ProcessModel.ProcessMap;
using PMCubeExplorer.Tests.DataSelection;
using PMCubeExplorer.TimeEnhancement;
using Xunit;
using Map = PMCubeExplorer.ProcessModel.ProcessMap.ProcessMap;

namespace PMCubeExplorer.Tests.TimeEnhancement
{
    public class TimeEnhancementTests
    {
        /// <summary>
        /// What TimeEnhancementOperation does for a cell (its Execute names the WPF progress
        /// indicator): the plug-in of the model's type annotates a clone of the model.
        /// </summary>
        [Fact]
        public void WaitingTimesOfACellsLogGoOnTheEdgesOfItsProcessMap()
        {
            var map = new Map();
            foreach (var name in new[] { "a", "b", "c" })
            {
                map.Activities.Add(new Activity { Name = name });
            }
            // Looks activities up in the original map, so the lookups on the clone below find only
            // edges whose endpoints compare equal to these original activities.
            Func<string, Activity> node = name => map.Activities.Single(activity => activity.Name == name);
            map.Edges.Add(new Edge(node("a"), node("b")));
            map.Edges.Add(new Edge(node("b"), node("c")));
            map.Edges.Add(new Edge(node("c"), node("a")));
            var classifier = new SimpleAttributeClassifier(LogMetricsTests.Activity);
            // Four cases; the last has no offsets, and its a-to-b gap is asserted below as one
            // minute.
            var metrics = LogMetricsTests.Cell("a@0 b@10 c@40", "a@0 b@30 c@40", "a@5 b@8 c@9", "a b c");

            var plugins = PluginManager.Instance.GetPlugins<ITimeEnhancementPlugin>();
            var enhanced = (Map)map.Clone();
            // 25 and 75 are the percentages for the lower and upper quantiles; the classifier
            // names events by their activity attribute.
            plugins.GetPluginByType(enhanced.GetType()).BuildTimeEnhancement().AnnotateEdgeDuration(enhanced, metrics.SimpleEventLog, 25, 75, classifier);

            Assert.True(enhanced.HasTimePerspective);
            var ab = enhanced.Edges.Single(edge => edge.From == node("a"));
            // Gaps per case in minutes: 10 - 0, 30 - 0, 8 - 5, and the untimed case's 1.
            Assert.Equal(new double[] { 10, 30, 3, 1 }, ab.Durations.Select(duration => duration.TotalMinutes));
            // From the sorted 1, 3, 10, 30: the mean is 44 / 4 = 11, the median is (3 + 10) / 2 =
            // 6.5, and the 25 and 75 quantiles fall halfway inside the outer pairs, at 2 and 20.
            Assert.Equal(TimeSpan.FromMinutes(11), ab.MeanDuration);
            Assert.Equal(TimeSpan.FromMinutes(6.5), ab.MedianDuration);
            Assert.Equal(TimeSpan.FromMinutes(2), ab.LowerQuantileDuration);
            Assert.Equal(TimeSpan.FromMinutes(20), ab.UpperQuantileDuration);
            Assert.Equal(TimeSpan.FromMinutes(1), ab.MinDuration);
            Assert.Equal(TimeSpan.FromMinutes(30), ab.MaxDuration);
            Assert.Equal(75, ab.UpperQuantileThreshold);
            Assert.Equal(new double[] { 30, 10, 1, 1 }, enhanced.Edges.Single(edge => edge.From == node("b")).Durations.Select(duration => duration.TotalMinutes));
            // c never comes before a: the edge gets no durations
            Assert.Null(enhanced.Edges.Single(edge => edge.From == node("c")).Durations);
            // A type that has no time enhancement plug-in is refused with NotSupportedException.
            Assert.Throws<NotSupportedException>(() => plugins.GetPluginByType(typeof(Activity)));

            // A self-loop whose activity occurs twice in a case gets the one gap between the two.
            var loop = new Edge(node("b"), node("b"));
            map.Edges.Add(loop);
            plugins.GetPluginByType(typeof(Map)).BuildTimeEnhancement().AnnotateEdgeDuration(map.Clone(), LogMetricsTests.Cell("a@0 b@10 b@25 c@40").SimpleEventLog, 25, 75, classifier);
            // The one gap is b@25 minus b@10.
            Assert.Equal(new double[] { 15 }, loop.Durations.Select(duration => duration.TotalMinutes));
        }
    }
}
