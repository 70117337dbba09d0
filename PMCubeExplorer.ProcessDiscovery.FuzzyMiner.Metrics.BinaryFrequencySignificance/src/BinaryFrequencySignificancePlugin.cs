/*
 * Exposes the frequency significance metric as an exported plugin named "Frequency Significance".
 * Each CreateMetric call returns a new metric that still needs Init before it can calculate.
 */
using System;
using PMCubeExplorer.ProcessDiscovery.FuzzyMiner.Metric;
using PMCubeExplorer.Commons.Plugin;
using System.ComponentModel.Composition;

namespace PMCubeExplorer.ProcessDiscovery.FuzzyMiner.Metrics.BinaryFrequencySignificance
{
	[Export(typeof(IPlugin))]
	public class BinaryFrequencySignificancePlugin : IBinarySignificancePlugin
	{
		public string Name { get { return "Frequency Significance"; } }

		public IBinarySignificance CreateMetric()
		{
			return new BinaryFrequencySignificance();
		}

		public Type MetricType { get { return typeof(BinaryFrequencySignificancePlugin); } }
	}
}
