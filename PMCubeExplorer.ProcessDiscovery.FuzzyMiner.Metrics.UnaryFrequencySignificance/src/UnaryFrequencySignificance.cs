/*
 * Scores an activity's significance by how often its events occur in the log, relative to the most
 * frequent activity. Init must run before Calculate. It stores the log metrics and caches the
 * smallest and largest event counts. Calculate then reads the stored counts to normalize one
 * activity's value.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using log4net;
using PMCubeExplorer.Commons;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.ProcessDiscovery.FuzzyMiner.Metric;
using PMCubeExplorer.ProcessDiscovery.Model;
using PMCubeExplorer.ProcessModel.ProcessMap;

#endregion

namespace PMCubeExplorer.ProcessDiscovery.FuzzyMiner.Metrics.UnaryFrequencySignificance
{
	[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented",
		Justification = "Reviewed. Suppression is OK here.")]
	public class UnaryFrequencySignificance : IUnarySignificance
	{
		private static readonly ILog _Logger = LogManager.GetLogger(typeof (UnaryFrequencySignificance));

		private LogMetrics LogMetrics { get; set; }

		private int MinFrequency { get; set; }

		private int MaxFrequency { get; set; }

		public double Calculate(Activity activity)
		{
			// The count is looked up by activity name in the metrics stored by Init.
			int eventCount = LogMetrics.EventCount[activity.Name];

			// The bounds are 0 and the largest count. For example, with counts 3, 10 and 7, an
			// activity with 7 events is normalized between 0 and 10.
			return MathUtil.Normalize(eventCount, 0, MaxFrequency);
		}

		public void Init(LogMetrics logMetrics, DependencyGraph dependencyGraph, Dictionary<DependencyGraphNode, Activity> nodeMapping,
			Dictionary<Tuple<DependencyGraphNode, DependencyGraphNode>, Edge> edgeMapping, Dictionary<Activity, DependencyGraphNode> nodeMappingInverse,
			Dictionary<Edge, Tuple<DependencyGraphNode, DependencyGraphNode>> edgeMappingInverse)
		{
			LogMetrics = logMetrics;

			// Min and Max throw on an empty sequence, so when there are no events both bounds keep
			// their default of 0.
			if (LogMetrics.EventCount.Values.Any())
			{
				MinFrequency = LogMetrics.EventCount.Values.Min();
				MaxFrequency = LogMetrics.EventCount.Values.Max();
			}

			if (_Logger.IsDebugEnabled)
			{
				_Logger.Debug("initialized unary frequency significance");
			}

			if (_Logger.IsDebugEnabled)
			{
				_Logger.DebugFormat("min frequency: {0}", MinFrequency);
			}

			if (_Logger.IsDebugEnabled)
			{
				_Logger.DebugFormat("max frequency: {0}", MaxFrequency);
			}
		}
	}
}
