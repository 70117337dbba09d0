/*
 * Offers the frequency significance metric as a plugin exported through MEF. Each CreateMetric
 * call returns a new metric that has not been initialized yet.
 */
#region

using System;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.ProcessDiscovery.FuzzyMiner.Metric;

#endregion

namespace PMCubeExplorer.ProcessDiscovery.FuzzyMiner.Metrics.UnaryFrequencySignificance
{
	[Export(typeof (IPlugin))]
	[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented",
		Justification = "Reviewed. Suppression is OK here.")]
	public class UnaryFrequencySignificancePlugin : IUnarySignificancePlugin
	{
		public string Name
		{
			// This is the display name under which the metric is offered.
			get { return "Frequency Significance"; }
		}

		public IUnarySignificance CreateMetric()
		{
			return new UnaryFrequencySignificance();
		}

		public Type MetricType
		{
			// Returns the plugin's own type, not the type of the metric it creates.
			get { return typeof (UnaryFrequencySignificancePlugin); }
		}
	}
}
