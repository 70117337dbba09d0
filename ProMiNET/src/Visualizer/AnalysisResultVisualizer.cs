/*
 * Abstract contract for a visualizer: a name, a description, and Visualize, which takes analysis
 * results and a surrounding control and returns a list of analysis results.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using ProMiNET.Miner;

namespace ProMiNET.Visualizer
{
	public abstract class AnalysisResultVisualizer : IInformation
	{
		public abstract string Description { get; }
		public abstract string Name { get; }
		public abstract List<AnalysisResult> Visualize(IList<AnalysisResult> pAnalysisResults, ContentControl pSurroundingControl);
	}
}
