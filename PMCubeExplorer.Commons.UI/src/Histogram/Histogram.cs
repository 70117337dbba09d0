using System.Collections.Generic;
using System.Linq;

namespace PMCubeExplorer.Commons.UI.Controls.Histogram
{
    /// <summary>
    /// The bins of one histogram. ItemCount is set by the factory that fills it.
    /// </summary>
    public class Histogram : List<IBin>
    {
        public int ItemCount { get; set; }

        /// <summary>
        /// Relative frequencies are shares of all counted values; densities divide by bin width.
        /// </summary>
        public void CalculateMetrics()
        {
            double total = this.Sum(bin => bin.AbsoluteFrequency);
            foreach (var bin in this)
            {
                bin.RelativeFrequency = total > 0 ? bin.AbsoluteFrequency / total : 0;
                bin.AbsoluteFrequencyDensity = bin.AbsoluteFrequency / bin.Width;
                bin.RelativeFrequencyDensity = bin.RelativeFrequency / bin.Width;
            }
        }
    }
}
