using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

namespace PMCubeExplorer.Commons
{
    /// <summary>
    /// This class provides statistics functions.
    /// </summary>
    public class MathUtil
    {
        /// <summary>
        /// given a number and a maximum, it nomalizes the number between [0.0, 1.0]
        /// </summary>
        /// <param name="number">number to be normalized</param>
        /// <param name="min">minimum of the range</param>
        /// <param name="max">maximum of the range</param>
        /// <returns>normalization of number</returns>
        public static double Normalize(double number, double min, double max)
        {
            // The range check runs before the max == min case, so a value outside a degenerate
            // range still throws.
            if (number > max || number < min)
            {
                throw new ArgumentOutOfRangeException("number", String.Format("number = {0}, min = {1}, max={2}", number, min, max));
            }
            else if (max == min)
            {
                // When min equals max, the only value that passes the check maps to 1.0, which
                // avoids a division by zero.
                return 1.0;
            }
            else
            {
                return ((number - min) / (max - min));
            }
        }

        /// <summary>
        /// Calculate the mean of a list of timespans.
        /// If the list of timespans is empty, TimeSpan.Zero is returned.
        /// </summary>
        /// <param name="values">list of timespans whose mean should be calculated</param>
        /// <returns>mean of timespan values</returns>
        public static TimeSpan Mean(IEnumerable<TimeSpan> values)
        {
            var meanTimeSpan = TimeSpan.Zero;
            // The sequence is enumerated up to three times, by Any, foreach and Count, so a lazy
            // source must give the same items each time.
            if (values.Any())
            {
                foreach (var ts in values)
                {
                    // Summing TimeSpans throws OverflowException once the tick total exceeds
                    // long.MaxValue, which is why MeanBigInt exists.
                    meanTimeSpan = meanTimeSpan + ts;
                }

                meanTimeSpan = new TimeSpan(meanTimeSpan.Ticks / values.Count());
            }
            return meanTimeSpan;
        }

        /// <summary>
        /// Calculate the mean of a list of timespans.
        /// This method takes into account the case when tick values are too large and would cause overflow
        /// If the list of timespans is empty, TimeSpan.Zero is returned.
        /// </summary>
        /// <param name="values">list of timespans whose mean should be calculated</param>
        /// <returns>mean of timespan values</returns>
        public static TimeSpan MeanBigInt(IEnumerable<TimeSpan> values)
        {
            var meanTimeSpan = TimeSpan.Zero;
            var sum = new BigInteger();
            if (values.Any())
            {
                foreach (var ts in values)
                {
                    sum = sum + ts.Ticks;
                }

                // The BigInteger sum cannot overflow. The mean always lies within the range of the
                // inputs, so the cast back to long fits.
                meanTimeSpan = new TimeSpan((long)(sum / values.Count()));
            }
            return meanTimeSpan;
        }

        /// <summary>
        /// Compute mean iteratively: https://de.wikibooks.org/wiki/Statistik:_Lageparameter_von_Stichproben#Arithmetisches_Mittel
        /// Copied from https://blogs.msdn.microsoft.com/brada/2005/02/26/verifying-the-correctness-of-an-iterative-mean-calculation/
        /// </summary>
        /// <param name="values">timespans from which mean is calculated</param>
        /// <returns>mean</returns>
        public static TimeSpan IterativeMean(List<TimeSpan> values)
        {
            double mean = TimeSpan.Zero.Ticks;
            if (values.Any())
            {
                for (var i = 0; i < values.Count(); i++)
                {
                    // Each step computes the running mean as (old mean * i + x) / (i + 1), which
                    // avoids holding a large sum. The double arithmetic loses precision for very
                    // large tick counts. Example: ticks 10 then 20 give 10, then (10*1+20)/2 = 15.
                    mean = (mean * i + values[i].Ticks) / ((double)i + 1);
                }
            }
            return new TimeSpan((long)mean);
        }

        /// <summary>
        /// This function calculates the given percentile from a list of timespans.
        /// The algorithm is the following: http://en.wikipedia.org/wiki/Percentile
        /// </summary>
        /// <param name="values">list of values for which the percentile should be calculated</param>
        /// <param name="percent">which percentile should be calculated. If value of top 90% should be calculated then 90 should be passed to the function</param>
        /// <returns>percentile value</returns>
        public static TimeSpan Percentile(IEnumerable<TimeSpan> values, int percent)
        {
            // Only the open range 1..99 is accepted, so 0 and 100 throw.
            if (percent <= 0 || percent >= 100)
            {
                throw new ArgumentException("value must be 0 < percent < 100", "percent");
            }

            var sortedValues = new List<TimeSpan>(values);
            // With exactly one element it is returned directly. An empty input reaches
            // sortedValues[0] and throws ArgumentOutOfRangeException.
            if (sortedValues.Count > 1)
            {
                sortedValues.Sort(TimeSpan.Compare);

                //calculate N = R
                if (sortedValues.Count() * percent % 100 == 0)
                {
                    var index = sortedValues.Count * percent / 100;
                    var result = (sortedValues[index - 1] + sortedValues[index]).Ticks / 2;
                    return new TimeSpan(result);
                }
                else
                {
                    // Otherwise integer division floors the rank, and the zero-based index picks
                    // the next element. Example: 5 values at 50% give index 2, which is the
                    // median.
                    var index = sortedValues.Count * percent / 100;
                    return sortedValues[index];
                }
            }
            return sortedValues[0];
        }

        /// <summary>
        /// Calculate the given percentile of a given list of values. 
        /// The algorithm determines the "nearest rank" as given on http://en.wikipedia.org/wiki/Percentile and returns this value.
        /// </summary>
        /// <typeparam name="T">type of parameter for which percentile is calculated</typeparam>
        /// <param name="values">list of values for which to calculate percentile</param>
        /// <param name="percent">which percentile should be calculated (must be within [0-100])</param>
        /// <returns>percentile</returns>
        /// <throws>ArgumentException if (percent <= 0 or percent >= 100)</throws>
        public static T Percentile<T>(IEnumerable<T> values, int percent)
        {
            if (percent <= 0 || percent >= 100)
            {
                throw new ArgumentException("value must be 0 < percent < 100", "percent");
            }

            // OrderBy is lazy, so every Count and ElementAt below sorts again. T must be
            // comparable for the sort to work.
            IEnumerable<T> sortedValues = values.OrderBy(item => item);
            if (sortedValues.Count() > 0)
            {
                //calculate N = R
                if (sortedValues.Count() * percent % 100 == 0)
                {
                    var index = sortedValues.Count() * percent / 100;
                    // The average goes through dynamic arithmetic and a division by 2.0, then a
                    // cast back to T. This succeeds only for types whose result converts to T; for
                    // int, for example, the double result cannot be unboxed back to T.
                    return (T)(((dynamic)sortedValues.ElementAt(index - 1) + sortedValues.ElementAt(index)) / 2.0);
                }
                else
                {
                    var index = sortedValues.Count() * percent / 100;
                    return sortedValues.ElementAt(index);
                }
            }
            // This is reached only for an empty input, where ElementAt(0) throws.
            return sortedValues.ElementAt(0);
        }

        /// <summary>
        /// Calculate the size of the sample as the sum over all values times their frequencies
        /// </summary>
        /// <param name="sample">a continuous value to its frequency</param>
        /// <returns>size of the sample</returns>
        public static int SampleSize(Dictionary<double, int> sample)
        {
            if (sample.Any())
                return sample.Select(item => item.Value).Sum();
            else
                return 0;
        }

        /// <summary>
        /// Calculate the mean of a sample
        /// </summary>
        /// <param name="sample">a continuous value to its frequency</param>
        /// <param name="sampleSize">size of the sample</param>
        /// <returns>mean</returns>
        public static double Mean(Dictionary<double, int> sample, int sampleSize)
        {
            if (sample.Any())
                return sample.Select(item => item.Key * item.Value).Sum() / sampleSize;
            else
                return 0.0;
        }

        /// <summary>
        /// Calculate the variance of a sample
        /// </summary>
        /// <param name="sample">a continuous value to its frequency</param>
        /// <param name="sampleSize">size of the sample</param>
        /// <param name="mean">mean of the sample</param>
        /// <returns>variance</returns>
        public static double Variance(Dictionary<double, int> sample, int sampleSize, double mean)
        {
            var variance = 0.0;
            if (sample.Any())
            {
                foreach (var item in sample)
                {
                    var value = item.Key - mean;
                    value *= value;
                    variance += value * item.Value;
                }
                // This is the sample variance with an n-1 divisor. For a sample size of 1 it
                // divides by zero and gives NaN or infinity.
                variance /= (sampleSize - 1);
            }

            return variance;
        }

        /// <summary>
        /// Calculate the square of a given value
        /// </summary>
        /// <param name="value">value to be squared</param>
        /// <returns>squared value</returns>
        public static double Square(double value)
        {
            return value * value;
        }

        /// <summary>
        /// Calculate Cohen's D value to determine the specificity/relevance of a statistical value.
        /// </summary>
        /// <param name="sample1">frequency of double values in a sample</param>
        /// <param name="sample2">frequency of double values in another sample</param>
        /// <returns>Cohen's D value</returns>
        public static double CohensD(Dictionary<double, int> sample1, Dictionary<double, int> sample2)
        {
            var sampleSize1 = SampleSize(sample1);
            var sampleSize2 = SampleSize(sample2);
            var mean1 = Mean(sample1, sampleSize1);
            var mean2 = Mean(sample2, sampleSize2);
            var variance1 = Variance(sample1, sampleSize1, mean1);
            var variance2 = Variance(sample2, sampleSize2, mean2);
            var pooledStdDev = PooledStandardDeviation(sampleSize1, sampleSize2, mean1, mean2, variance1, variance2);
            return (mean1 - mean2) / pooledStdDev;
        }

        /// <summary>
        /// Calculate the sample standard deviation
        /// </summary>
        /// <param name="sample1">frequency of double values in a sample</param>
        /// <param name="sample2">frequency of double values in another sample</param>
        /// <returns>standard deviation</returns>
        public static double PooledStandardDeviation(Dictionary<double, int> sample1, Dictionary<double, int> sample2)
        {
            var sampleSize1 = SampleSize(sample1);
            var sampleSize2 = SampleSize(sample2);
            var mean1 = Mean(sample1, sampleSize1);
            var mean2 = Mean(sample2, sampleSize2);
            var variance1 = Variance(sample1, sampleSize1, mean1);
            var variance2 = Variance(sample2, sampleSize2, mean2);
            return PooledStandardDeviation(sampleSize1, sampleSize2, mean1, mean2, variance1, variance2);
        }

        /// <summary>
        /// Calculate the sample standard deviation
        /// </summary>
        /// <param name="sampleSize1">size of the first sample</param>
        /// <param name="sampleSize2">size of the second sample</param>
        /// <param name="mean1">mean of the first sample</param>
        /// <param name="mean2">mean of the second sample</param>
        /// <param name="variance1">variance of the first sample</param>
        /// <param name="variance2">variance of the second sample</param>
        /// <returns>standard deviation</returns>
        public static double PooledStandardDeviation(int sampleSize1, int sampleSize2, double mean1, double mean2, double variance1, double variance2)
        {
            var varianceSum = (sampleSize1 - 1) * variance1 + (sampleSize2 - 1) * variance2;
            var sampleSizesSum = sampleSize1 + sampleSize2 - 2;
            // mean1 and mean2 are accepted but not used in this calculation.
            return Math.Sqrt(varianceSum / sampleSizesSum);
        }
    }
}
