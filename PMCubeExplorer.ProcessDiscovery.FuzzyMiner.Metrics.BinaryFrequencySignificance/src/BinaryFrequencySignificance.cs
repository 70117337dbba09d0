/*
 * Scores an edge of the process graph by how often its source node is followed by its target node,
 * measured against the largest follower count in the graph. Init must run before Calculate: it
 * stores the node and edge mappings and then scans the followers of every mapped node once to fix
 * the minimum and maximum counts. Calculate then looks the edge up in the inverse edge mapping,
 * reads the count from the source node's Followers and scales it by the stored maximum.
 */
using System;
using System.Collections.Generic;
using PMCubeExplorer.ProcessModel.ProcessMap;
using PMCubeExplorer.ProcessDiscovery.FuzzyMiner.Metric;
using PMCubeExplorer.ProcessDiscovery.Model;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.Commons;
using log4net;

namespace PMCubeExplorer.ProcessDiscovery.FuzzyMiner.Metrics.BinaryFrequencySignificance
{
	public class BinaryFrequencySignificance : IBinarySignificance
	{
		private static readonly ILog _Logger = LogManager.GetLogger(typeof (BinaryFrequencySignificance));

		private LogMetrics LogMetrics { get; set; }

		private DependencyGraph DependencyGraph { get; set; }

		private Dictionary<DependencyGraphNode, Activity> NodeMapping { get; set; }

		private Dictionary<Tuple<DependencyGraphNode, DependencyGraphNode>, Edge> EdgeMapping { get; set; }

		private Dictionary<Activity, DependencyGraphNode> NodeMappingInverse { get; set; }

		private Dictionary<Edge, Tuple<DependencyGraphNode, DependencyGraphNode>> EdgeMappingInverse { get; set; }

		private int MinFrequency { get; set; }

		private int MaxFrequency { get; set; }

		public double Calculate(Edge edge)
		{
			var nodes = EdgeMappingInverse[edge];
			var frequency = nodes.Item1.Followers[nodes.Item2];
			// The lower bound passed is 0, not MinFrequency, so the scale runs from zero up to the
			// largest count found by DetermineMinAndMax.
			return MathUtil.Normalize(frequency, 0, MaxFrequency);
		}

		public void Init(LogMetrics logMetrics, 
			DependencyGraph dependencyGraph, 
			Dictionary<DependencyGraphNode, Activity> nodeMapping, 
			Dictionary<Tuple<DependencyGraphNode, DependencyGraphNode>, Edge> edgeMapping, 
			Dictionary<Activity, DependencyGraphNode> nodeMappingInverse, 
			Dictionary<Edge, Tuple<DependencyGraphNode, DependencyGraphNode>> edgeMappingInverse)
		{
			LogMetrics = logMetrics;
			DependencyGraph = dependencyGraph;
			NodeMapping = nodeMapping;
			EdgeMapping = edgeMapping;
			NodeMappingInverse = nodeMappingInverse;
			EdgeMappingInverse = edgeMappingInverse;
			// This has to come after NodeMapping is assigned, because the scan iterates its keys.
			DetermineMinAndMax();
			if (_Logger.IsDebugEnabled) _Logger.Debug("initialized binary frequency significance");
			if (_Logger.IsDebugEnabled) _Logger.DebugFormat("min frequency: {0}", MinFrequency);
			if (_Logger.IsDebugEnabled) _Logger.DebugFormat("max frequency: {0}", MaxFrequency);
		}

		private void DetermineMinAndMax()
		{
			// If no mapped node has any followers, MinFrequency stays int.MaxValue and
			// MaxFrequency stays 0. With follower counts 3, 7 and 1, the result is min 1 and max
			// 7.
			MinFrequency = int.MaxValue;
			MaxFrequency = 0;

			// Only nodes that are keys of NodeMapping are scanned, so followers of other graph
			// nodes do not affect the bounds.
			foreach (var node in NodeMapping.Keys)
			{
				foreach (var frequency in node.Followers.Values)
				{
					if (frequency < MinFrequency) MinFrequency = frequency;
					if (frequency > MaxFrequency) MaxFrequency = frequency;
				}
			}
		}
	}
}
