/*
 * Computes duration statistics for parts of a process model from an event log and stores them on
 * the model. AnnotateEdgeDuration fixes the steps. For each case, a subclass maps event timestamps
 * onto model nodes and turns them into edge durations. Every collected duration list is then
 * reduced to a mean, a median, two percentiles, a min and a max, which the subclass writes onto
 * the model. Subclasses supply the three hooks and the CSV export.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PMCubeExplorer.Commons;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.DataSelection.Classifier;
using PMCubeExplorer.ProcessModel;

namespace PMCubeExplorer.TimeEnhancement
{
    public abstract class AbstractTimeEnhancement : ITimeEnhancement
    {
        /// <summary>
        /// Rebuilt from the log at the start of each AnnotateEdgeDuration call, before any hook
        /// runs, so overrides can use it while mapping and computing durations.
        /// </summary>
        protected TimestampUtil TimestampUtil { get; set; }

        public void AnnotateEdgeDuration(IProcessModel processModel, SimpleEventLog eventLog, int lowerPercentile, int upperPercentile, IClassifier classifier)
        {
            Dictionary<object, List<DateTime>> timestamps = new Dictionary<object, List<DateTime>>();
            Dictionary<object, List<TimeSpan>> durations = new Dictionary<object, List<TimeSpan>>();
            Dictionary<object, TimeSpan> means = new Dictionary<object, TimeSpan>();
            Dictionary<object, TimeSpan> medians = new Dictionary<object, TimeSpan>();
            Dictionary<object, TimeSpan> lowerQuantiles = new Dictionary<object, TimeSpan>();
            Dictionary<object, TimeSpan> upperQuantiles = new Dictionary<object, TimeSpan>();
            Dictionary<object, TimeSpan> mins = new Dictionary<object, TimeSpan>();
            Dictionary<object, TimeSpan> maxes = new Dictionary<object, TimeSpan>();

            TimestampUtil = new TimestampUtil(eventLog);

            foreach (var trace in eventLog.Keys)
            {
                // Each log entry maps a trace to a count. Case i takes the i-th event from every
                // position of that trace, so each position must hold at least that many events.
                for (int i = 0; i < eventLog[trace]; i++)
                {
                    // Cleared for each case so that one case's timestamps never feed the next
                    // case's durations. The durations dictionary, by contrast, keeps growing
                    // across all cases.
                    timestamps.Clear();
                    // for each node, determine its timestamp
                    foreach (var evnt in trace)
                    {
                        // map each event's timestamps to a place
                        MapTimestampToNode(processModel, evnt.Events[i], timestamps, classifier);
                    }
                    // determine the duration of all edges for this case
                    CalculateEdgeDurations(processModel, timestamps, durations);
                }
            }

            // A statistic that throws for a key is skipped, so the key is missing from that one
            // dictionary only. For example, an empty duration list makes Min and Max throw,
            // leaving mins and maxes without the key.
            foreach (var key in durations.Keys)
            {
                try { means.Add(key, MathUtil.MeanBigInt(durations[key])); }
                catch (Exception) { }
                try { medians.Add(key, MathUtil.Percentile(durations[key], 50)); }
                catch (Exception) { }
                // With lowerPercentile 25 and upperPercentile 75, this gives the first and third
                // quartiles beside the median at 50.
                try { lowerQuantiles.Add(key, MathUtil.Percentile(durations[key], lowerPercentile)); }
                catch (Exception) { }
                try { upperQuantiles.Add(key, MathUtil.Percentile(durations[key], upperPercentile)); }
                catch (Exception) { }
                try { mins.Add(key, durations[key].Min()); }
                catch (Exception) { }
                try { maxes.Add(key, durations[key].Max()); }
                catch (Exception) { }
            }
            AnnotateModelElements(means, medians, lowerQuantiles, upperQuantiles, mins, maxes, lowerPercentile, upperPercentile, durations);
            // This call sets the flag only after annotation, so it does not set it if an earlier
            // step throws.
            processModel.HasTimePerspective = true;
        }

        public abstract void MapTimestampToNode(IProcessModel processModel, Event e, Dictionary<object, List<DateTime>> timestamps, IClassifier classifier);

        public abstract void CalculateEdgeDurations(IProcessModel processModel, Dictionary<object, List<DateTime>> timestamps, Dictionary<object, List<TimeSpan>> durations);

        public abstract void AnnotateModelElements(
            Dictionary<object, TimeSpan> means, Dictionary<object, TimeSpan> medians,
            Dictionary<object, TimeSpan> lowerQuantiles, Dictionary<object, TimeSpan> upperQuantiles,
            Dictionary<object, TimeSpan> mins, Dictionary<object, TimeSpan> maxes,
            int lowerQuantileThreshold, int upperQuantileThreshold, Dictionary<object, List<TimeSpan>> durations);

        public abstract string TimeInformationToCsv(List<IProcessModel> processModels, List<string> modelNames);
    }
}
