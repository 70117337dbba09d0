/*
 * Builds a Histogram from numeric, TimeSpan or categorical data, either counting each item once or
 * taking a weight from a tuple. Each public overload passes item and weight selectors, plus a
 * bin-creation strategy, to one generic builder. That builder first asks the strategy to fill the
 * histogram with empty bins. It then adds each item's weight to the first bin that accepts its
 * value and finally calls CalculateMetrics. Input sequences are enumerated several times, so they
 * must be re-enumerable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using System.Windows;

namespace PMCubeExplorer.Commons.UI.Controls.Histogram
{
    public class HistogramFactory
    {
        /// <summary>
        /// Created eagerly, so Instance never returns null and the private constructor keeps it the
        /// only instance.
        /// </summary>
        private static HistogramFactory _Instance = new HistogramFactory();

        private HistogramFactory() { }

        public static HistogramFactory Instance { get { return _Instance; } }

        public Histogram BuildHistogram(IEnumerable<double> values, int numberOfBins = 0)
        {
            return BuildHistogram(values, numberOfBins, item => item, item => 1, null, CreateNumericalBins);
        }

        public Histogram BuildHistogram(IEnumerable<int> values, int numberOfBins = 0)
        {
            return BuildHistogram(values, numberOfBins, item => item, item => 1, null, CreateNumericalBins);
        }

        public Histogram BuildHistogram(IEnumerable<Tuple<double, int>> values, int numberOfBins = 0)
        {
            return BuildHistogram(values, numberOfBins, item => item.Item1, item => item.Item2, null, CreateNumericalBins);
        }

        public Histogram BuildHistogram(IEnumerable<Tuple<int, int>> values, int numberOfBins = 0)
        {
            return BuildHistogram(values, numberOfBins, item => item.Item1, item => item.Item2, null, CreateNumericalBins);
        }

        public Histogram BuildHistogram(IEnumerable<TimeSpan> values, int numberOfBins = 0)
        {
            return BuildHistogram(values, numberOfBins, item => item, item => 1, null, CreateNumericalBins);
        }

        /// <summary>
        /// Bins come from the given categories, so values missing from them find no bin.
        /// </summary>
        public Histogram BuildCategoricalHistogram<T>(IEnumerable<Tuple<T, int>> values, IEnumerable<T> categories)
        {
            return BuildHistogram(values, 0, value => value.Item1, value => value.Item2, categories, CreateCategoricalBins);
        }

        public Histogram BuildCategoricalHistogramSimple<T>(IEnumerable<T> values, IEnumerable<T> categories)
        {
            return BuildHistogram(values, 0, value => value, value => 1, categories, CreateCategoricalBins);
        }

        private Histogram BuildHistogram<T, U>(
            IEnumerable<U> values,
            int numberOfBins,
            Func<U, T> valueSelector,
            Func<U, int> frequencySelector,
            IEnumerable<T> categories,
            Action<Histogram, IEnumerable<U>, int, Func<U, T>, Func<U, int>, IEnumerable<T>> createBinFunction)
        {
            var histogram = new Histogram();
            // Bins must exist before counting, since the loop below looks up a bin for every item.
            createBinFunction(histogram, values, numberOfBins, valueSelector, frequencySelector, categories);
            foreach (var value in values)
            {
                // First throws InvalidOperationException if no bin accepts the value, so every
                // value must fall inside some bin.
                var bin = histogram.First(item => item.IsValueInBin(valueSelector(value)));
                bin.AbsoluteFrequency += frequencySelector(value);
            }
            histogram.CalculateMetrics();
            return histogram;
        }

        private void CreateNumericalBins<T, U>(
            Histogram histogram,
            IEnumerable<U> values,
            int numberOfBins = 0,
            Func<U, T> valueSelector = null,
            Func<U, int> frequencySelector = null,
            IEnumerable<T> domain = null)            
        {
            // Min and Max throw on an empty sequence of a non-nullable type, so numerical
            // histograms need at least one value.
            T min = values.Select(valueSelector).Min();
            T max = values.Select(valueSelector).Max();
            // ItemCount is the sum of weights, not the number of tuples; e.g. (1.5, 3) and (2.0,
            // 4) give 7.
            histogram.ItemCount = values.Select(frequencySelector).Sum();
            // An explicit positive bin count wins; zero or a negative number falls back to the
            // count-based table.
            int binCount = (numberOfBins > 0) ? numberOfBins : CalculateNumberOfBins(histogram.ItemCount);
            histogram.AddRange(BinFactroy.Instance.CreateBins(binCount, min, max));
        }        

        private void CreateCategoricalBins<T, U>(
            Histogram histogram,
            IEnumerable<U> values,
            int numberOfBins = 0,
            Func<U, T> valueSelector = null,
            Func<U, int> frequencySelector = null,
            IEnumerable<T> domain = null)            
        {
            // Here ItemCount is the number of categories rather than the sum of item weights.
            histogram.ItemCount = domain.Count();
            histogram.AddRange(BinFactroy.Instance.CreateBins(domain));
        }

        /// <summary>
        /// Picks the bin count from fixed thresholds on the total weight; e.g. 75 is at least 50
        /// but under 100, giving 8, while 250 or more gives 15.
        /// </summary>
        private int CalculateNumberOfBins(int count)
        {
            if (count < 50)
                return 6;
            if (count < 100)
                return 8;
            if (count < 250)
                return 10;
            return 15;
        }

        private int CalculateNumberOfBins(int count, double min, double max, double upperQuartile, double lowerQuartile)
        {
            double classWidth = this.CalculateClassWidthFreedmanDiaconis(count, upperQuartile, lowerQuartile);
            // Truncates toward zero; e.g. a range of 10 with a class width of 3 gives 3 bins.
            return (int)((max - min) / classWidth);
        }

        private double CalculateClassWidthFreedmanDiaconis(int valueCount, double upperQuartile, double lowerQuartile)
        {
            // Divides twice the interquartile range by the fourth root of the count; e.g. a count
            // of 16 with quartiles 5 and 1 gives 2 * 4 / 2 = 4.
            return 2.0 * (upperQuartile - lowerQuartile) / Math.Sqrt(Math.Sqrt(valueCount));
        }
    }
}
