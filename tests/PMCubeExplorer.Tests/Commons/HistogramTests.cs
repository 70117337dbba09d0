/*
 * Checks the histogram factory and the histogram layout. Integer, double and categorical values
 * are binned and counted, and a layout turns a histogram's bins into bars and axis markers that
 * fit inside the chart's margins.
 */
using System;
using System.Linq;
using PMCubeExplorer.Commons.UI.Controls.Histogram;
using Xunit;

namespace PMCubeExplorer.Tests.Commons
{
    public class HistogramTests
    {
        [Fact]
        public void IntegerBinsCoverEveryValueWithoutEmptyBins()
        {
            // Values 0 to 3 with four bins asked for: the last bin is closed and takes both 2 and
            // 3, so the counts are 1, 2 and 1 + 3 = 4.
            var histogram = HistogramFactory.Instance.BuildHistogram(new[] { 0, 1, 1, 2, 3, 3, 3 }, 4);

            // Four integers give at most three bins of at least one integer each.
            Assert.Equal(new[] { "[0, 1)", "[1, 2)", "[2, 3]" }, histogram.Select(bin => bin.Label));
            Assert.Equal(new[] { 1, 2, 4 }, histogram.Select(bin => bin.AbsoluteFrequency));
            // The relative frequency is the bin's count over all seven values, 4/7.
            Assert.Equal(4.0 / 7, histogram[2].RelativeFrequency, 6);
            Assert.Equal(7, histogram.ItemCount);
        }

        [Fact]
        public void DoubleAndCategoricalBins()
        {
            // The range 0 to 2 is split into two bins of width 1: 0 and 0.5 fall in the first bin,
            // and 2.0 falls in the closed last one.
            var numerical = HistogramFactory.Instance.BuildHistogram(new[] { 0.0, 0.5, 2.0 }, 2);
            Assert.Equal(new[] { 2, 1 }, numerical.Select(bin => bin.AbsoluteFrequency));
            // Density divides by the bin width of 1.
            Assert.Equal(2.0, numerical[0].AbsoluteFrequencyDensity, 6);

            // Every listed category gets a bin in the given order, so c, which never occurs, has
            // frequency 0. ItemCount counts the values, not the categories.
            var categorical = HistogramFactory.Instance.BuildCategoricalHistogramSimple(
                new[] { "a", "b", "a" }, new[] { "a", "b", "c" });
            Assert.Equal(new[] { 2, 1, 0 }, categorical.Select(bin => bin.AbsoluteFrequency));
            Assert.Equal(3, categorical.ItemCount);
        }

        [Fact]
        public void LayoutScalesBarsToTheChart()
        {
            // Bins [0, 1) and [1, 2] hold 2 and 5 values. The plot is 300 - 50 - 50 = 200 wide and
            // 200 - 0 - 50 = 150 high.
            var histogram = HistogramFactory.Instance.BuildHistogram(new[] { 0, 0, 1, 2, 2, 2, 2 }, 2);
            var layoutParams = new LayoutParams
            {
                ChartWidth = 300, ChartHeight = 200, CanvasMarginLeft = 50, CanvasMarginRight = 50,
                CanvasMarginTop = 0, CanvasMarginBottom = 50, ScaleFactorY = 1, ScaleMarkersCountX = 3, ScaleMarkersCountY = 2
            };
            var layout = new HistogramLayout(histogram);
            layout.UpdateLayout(layoutParams);

            // Two bins of width 1: each bar gets half of the 200 wide plot; the fuller bin gets
            // the full 150 high plot, the other 2/5 of it.
            Assert.Equal(new[] { 100.0, 100.0 }, layout.Bars.Select(bar => bar.Width));
            // The first bar starts at the left margin, 50, and the next one starts 100 further on.
            Assert.Equal(new[] { 50.0, 150.0 }, layout.Bars.Select(bar => bar.DistanceLeft));
            // 150 * 2 / 5 = 60 for the smaller bin.
            Assert.Equal(new[] { 60.0, 150.0 }, layout.Bars.Select(bar => bar.Height));
            Assert.Equal(new[] { "0", "1", "2" }, layout.ScaleMarkersX.Select(marker => marker.Label));
            // The Y markers run from 0 to the largest frequency, 5, with two decimals.
            Assert.Equal(new[] { "0.00", "5.00" }, layout.ScaleMarkersY.Select(marker => marker.Label));
            // A histogram without bins cannot be laid out.
            Assert.Throws<InvalidOperationException>(() => new HistogramLayout(new Histogram()).UpdateLayout(layoutParams));
        }
    }
}
