/*
 * Base for visualizers that wrap another one: the wrapped visualizer is set at construction, and
 * Visualize passes the results and surrounding control straight to it and returns its list.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using ProMiNET.Miner;

namespace ProMiNET.Visualizer
{
	public abstract class AnalysisResultDecorator : AnalysisResultVisualizer
	{
		protected AnalysisResultDecorator(AnalysisResultVisualizer pComponent)
		{
			Component = pComponent;
		}

		public AnalysisResultVisualizer Component { get; protected set; }

		public override List<AnalysisResult> Visualize(IList<AnalysisResult> pAnalysisResults, ContentControl pSurroundingControl)
		{
			return Component.Visualize(pAnalysisResults, pSurroundingControl);
		}
	}
}
