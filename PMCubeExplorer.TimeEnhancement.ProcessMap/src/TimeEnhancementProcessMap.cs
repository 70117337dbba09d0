/*
 * Derives timing statistics for process-map edges from event timestamps and exports them as
 * semicolon-separated CSV. MapTimestampToNode files each timestamped event under the activity with
 * the event's label, or else under the first cluster containing such an activity.
 * CalculateEdgeDurations turns those per-node timestamp lists into non-negative durations per
 * edge. AnnotateModelElements copies finished statistics onto the edges, and TimeInformationToCsv
 * lines up edges of several maps by their activity-name pairs. The timestamps and durations
 * dictionaries belong to the caller, are filled in place and are keyed by the same Node and Edge
 * objects the map holds.
 */
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.DataSelection.Classifier;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.ProcessModel.ProcessMap;
using PMCubeExplorer.Commons;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PMCubeExplorer.TimeEnhancement.ProcessMap
{
    public class TimeEnhancementProcessMap : AbstractTimeEnhancement
    {
        private static readonly ILog _Logger = LogManager.GetLogger(typeof(TimeEnhancementProcessMap));

        /// <summary>
        /// An edge gets durations only when both its source and its target node have recorded
        /// timestamps; other edges are skipped.
        /// </summary>
        public override void CalculateEdgeDurations(IProcessModel processModel, Dictionary<object, List<DateTime>> timestamps, Dictionary<object, List<TimeSpan>> durations)
        {
            PMCubeExplorer.ProcessModel.ProcessMap.ProcessMap processMap = processModel as PMCubeExplorer.ProcessModel.ProcessMap.ProcessMap;

            foreach (Edge edge in processMap.Edges)
            {
                if (timestamps.ContainsKey(edge.From) && timestamps.ContainsKey(edge.To))
                {
                    int numSource = timestamps[edge.From].Count;
                    int numTarget = timestamps[edge.To].Count;

                    // With exactly one timestamp on each side there is a single candidate
                    // duration, which is kept only if it is not negative.
                    if (numSource == 1 && numTarget == 1)
                    {
                        CalculateAndAddDuration(edge, timestamps[edge.From][0], timestamps[edge.To][0], durations);
                    }
                    else
                    {
                        // Both lists are merged into one list tagged by node and sorted by time,
                        // and every From entry is paired with every later To entry. For example,
                        // From at 1 and 5 with To at 3 and 7 sorts to 1F, 3T, 5F, 7T and gives the
                        // durations 2, 6 and 2.
                        List<Tuple<Node, DateTime>> list = new List<Tuple<Node, DateTime>>();

                        foreach (DateTime d1 in timestamps[edge.From])
                        {
                            list.Add(new Tuple<Node, DateTime>(edge.From, d1));
                        }
                        // This if controls the following foreach. For a self-loop the timestamps
                        // are added once, and every entry counts as both From and To. Times 1, 4
                        // and 6 then give the pairs (1,4), (1,6) and (4,6).
                        if (edge.To != edge.From)
                        foreach (DateTime d2 in timestamps[edge.To])
                        {
                            list.Add(new Tuple<Node, DateTime>(edge.To, d2));
                        }

                        // OrderBy is stable, so at equal times the From entries stay ahead of the
                        // To entries, and such a pair yields a zero duration.
                        list = list.OrderBy(elem => elem.Item2).ToList();

                        // Every pair i < j is checked, so the work grows with the square of the
                        // number of timestamps on the edge.
                        for (int i = 0; i < list.Count - 1; i++)
                        {
                            for (int j = i + 1; j < list.Count; j++)
                            {
                                if (list[i].Item1 == edge.From && list[j].Item1 == edge.To)
                                {
                                    CalculateAndAddDuration(edge, list[i].Item2, list[j].Item2, durations);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A To timestamp earlier than the From timestamp is dropped, while zero is kept. The
        /// edge's list is created on its first kept duration.
        /// </summary>
        private void CalculateAndAddDuration(Edge edge, DateTime timestampFrom, DateTime timestampTo, Dictionary<object, List<TimeSpan>> durations)
        {
            TimeSpan duration = timestampTo - timestampFrom;
            if (duration >= TimeSpan.Zero)
            {
                if (!durations.ContainsKey(edge))
                {
                    durations.Add(edge, new List<TimeSpan>());
                }
                durations[edge].Add(duration);
            }
        }

        /// <summary>
        /// Events without a timestamp are ignored. Only a timestamped event makes the model type
        /// check run, and a model that is not a process map then throws.
        /// </summary>
        public override void MapTimestampToNode(IProcessModel processModel, Event e, Dictionary<object, List<DateTime>> timestamps, IClassifier classifier)
        {
            if (TimestampUtil.HasTimeStamp(e))
            {
                PMCubeExplorer.ProcessModel.ProcessMap.ProcessMap processMap = processModel as PMCubeExplorer.ProcessModel.ProcessMap.ProcessMap;
                if (processMap == null)
                {
                    throw new ArgumentException("expected model of type process map");
                }

                HashSet<Activity> activities = processMap.Activities;
                // SingleOrDefault throws if two activities share the event's label.
                Node node = activities.SingleOrDefault(activity => activity.Name == e.GetLabel(classifier));

                // Not on an activity?
                if (node == null)
                {
                    // Is it on a cluster?
                    foreach (var cluster in processMap.Clusters)
                    {
                        // Clusters are searched in enumeration order, and the first one holding an
                        // activity with the label wins.
                        if (cluster.Activities.Any(activity => activity.Name == e.GetLabel(classifier)))
                        {
                            node = cluster;
                            break;
                        }
                    }
                }

                // Did we find a matching node?
                if (node != null)
                {
                    // An event that matches no activity and no cluster contributes nothing.
                    if (!timestamps.ContainsKey(node))
                    {
                        timestamps.Add(node, new List<DateTime>());
                    }
                    timestamps[node].Add(TimestampUtil.GetTimestamp(e));
                }
            }
        }

        /// <summary>
        /// Driven by the keys of means. Each key must be an Edge and must appear in every other
        /// dictionary, or the lookup or cast fails.
        /// </summary>
        public override void AnnotateModelElements(Dictionary<object, TimeSpan> means, Dictionary<object, TimeSpan> medians, Dictionary<object, TimeSpan> lowerQuantiles, Dictionary<object, TimeSpan> upperQuantiles, Dictionary<object, TimeSpan> mins, Dictionary<object, TimeSpan> maxes, int lowerQuantileThreshold, int upperQuantileThreshold, Dictionary<object, List<TimeSpan>> durations)
        {
            foreach (object key in means.Keys)
            {
                Edge edge = key as Edge;
                edge.MeanDuration = means[key];
                edge.MedianDuration = medians[key];
                edge.LowerQuantileDuration = lowerQuantiles[key];
                edge.UpperQuantileDuration = upperQuantiles[key];
                edge.MinDuration = mins[key];
                edge.MaxDuration = maxes[key];
                // The same quantile thresholds are stamped on every edge.
                edge.LowerQuantileThreshold = lowerQuantileThreshold;
                edge.UpperQuantileThreshold = upperQuantileThreshold;
                edge.Durations = durations[key];
            }
        }

        /// <summary>
        /// Produces two header rows, then one row per distinct pair of activity names. Each row
        /// holds the two names and then six cells per model in list order. modelNames should match
        /// processModels one to one, because the header counts names while the rows count models.
        /// </summary>
        public override string TimeInformationToCsv(List<IProcessModel> processModels, List<string> modelNames)
        {
            StringBuilder csv = new StringBuilder();

            WriteCsvHeader(modelNames, csv);

            // Collect all pairs of activity names from the process models.
            HashSet<Tuple<string, string>> pairs = new HashSet<Tuple<string, string>>();
            // Edges touching a cluster are left out. Tuple compares by value, so the same name
            // pair from several models becomes one row. Row order follows the HashSet and is not
            // sorted.
            foreach (IProcessModel processModel in processModels)
            {
                PMCubeExplorer.ProcessModel.ProcessMap.ProcessMap pm = processModel as PMCubeExplorer.ProcessModel.ProcessMap.ProcessMap;
                foreach (Edge edge in pm.Edges)
                {
                    if (edge.From is Activity && edge.To is Activity)
                    {
                        Tuple<string, string> pair = new Tuple<string, string>(((Activity)edge.From).Name, ((Activity)edge.To).Name);
                        if (!pairs.Contains(pair))
                        {
                            pairs.Add(pair);
                        }
                    }
                }
            }

            foreach(Tuple<string, string> pair in pairs)
            {
                csv.Append(pair.Item1).Sep().Append(pair.Item2).Sep();
                foreach(IProcessModel processModel in processModels)
                {
                    PMCubeExplorer.ProcessModel.ProcessMap.ProcessMap pm = processModel as PMCubeExplorer.ProcessModel.ProcessMap.ProcessMap;

                    // Find the edge in the model that the pair belongs to
                    Edge edge = pm.Edges.FirstOrDefault(e => e.From is Activity && ((Activity)e.From).Name == pair.Item1 && e.To is Activity && ((Activity)e.To).Name == pair.Item2);

                    if (edge != null)
                    {
                        // TimeSpan values are written in their default text form, e.g. 01:30:00
                        // for ninety minutes. The order matches the header labels: mean, min,
                        // lower, median, upper, max.
                        csv.Append(edge.MeanDuration).Sep();
                        csv.Append(edge.MinDuration).Sep();
                        csv.Append(edge.LowerQuantileDuration).Sep();
                        csv.Append(edge.MedianDuration).Sep();
                        csv.Append(edge.UpperQuantileDuration).Sep();
                        csv.Append(edge.MaxDuration).Sep();
                    }
                    else 
                    {
                        //Fill the cells of a model without this edge with empty values
                        csv.Sep(6);
                    }
                }
                csv.NewLine();
            }

            return csv.ToString();
        }

        /// <summary>
        /// In the first row, each model name is followed by six separators, so it sits above the
        /// first of its six columns (Mean). Both header rows and every data row end up with 2 + 6 ×
        /// models separators.
        /// </summary>
        private static void WriteCsvHeader(List<string> modelNames, StringBuilder csv)
        {
            //We need space for two more cells
            csv.Sep().Sep();
            foreach (string modelName in modelNames)
            {
                csv.Append(modelName);
                //We need space for six more cells under this modelName
                csv.Sep(6);
            }
            csv.NewLine();

            //The property row starts with the same two empty cells
            csv.Sep().Sep();
            for (int i = 0; i < modelNames.Count; i++ )
            {
                // These labels must stay in the same order as the values written per edge in
                // TimeInformationToCsv.
                csv.Append("Mean").Sep();
                csv.Append("Min").Sep();
                csv.Append("lower percentile").Sep();
                csv.Append("Median").Sep();
                csv.Append("upper percentile").Sep();
                csv.Append("Max").Sep();
            }
            csv.NewLine();
        }
    }
}
