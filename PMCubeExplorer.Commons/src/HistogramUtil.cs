using System;
using System.Collections.Generic;
using System.Linq;

namespace PMCubeExplorer.Commons
{
	public class HistogramUtil
	{
		/// <summary>
		/// Adds one boundary per step below 100: a step of 25 gives the 25th, 50th and 75th
		/// percentiles. classPercentileSteps must be positive.
		/// </summary>
		public static List<TimeSpan> CreateClasses(IEnumerable<TimeSpan> durations, TimeSpan min, TimeSpan max, bool removeDuplicates, int classPercentileSteps)
		{
			var classes = new List<TimeSpan>();
			for (int i = classPercentileSteps; i < 100; i += classPercentileSteps)
			{
				classes.Add(MathUtil.Percentile(durations, i));
			}

			// Distinct keeps the first of equal boundaries and leaves the order unchanged.
			if (removeDuplicates)
			{
				classes = classes.Distinct().ToList();
			}

			return classes;
		}

		public static int GetNumberOfClasses()
		{
			return 0;
		}
		
		/// <returns>key = id of interval, value = number of elements for this interval</returns>
		public static Dictionary<int,int> CalculateClassFrequency(List<TimeSpan> intervalUpperBounds, IEnumerable<TimeSpan> durations)
		{
			// Keys run from 0 to Count: one per upper bound, plus a last class for durations above
			// every bound.
			var classFrequency= new Dictionary<int, int>();
			
			for (int i = 0; i < intervalUpperBounds.Count+1; i++)
			{
				classFrequency.Add(i,0);
			}

			foreach (var duration in durations)
			{
				var processed = false;
				for (int i = 0; i < intervalUpperBounds.Count; i++)
				{
					// Bounds are checked in list order, so they must be ascending. A duration
					// equal to a bound counts in that bound's class.
					if (duration <= intervalUpperBounds[i])
					{
						processed = true;
						classFrequency[i]++;
						break;
					}
				}
				if (processed == false)
				{
					classFrequency[intervalUpperBounds.Count]++;
				}
			}
			return classFrequency;
		}

		/// <summary>
		/// Calculates the histogram for the given set of values using the given upper bounds.
		/// The last bin has values.max value.
		/// </summary>
		/// <returns>list of frequencies</returns>
		public static List<int> CalculateHistogram(IEnumerable<TimeSpan> values, List<TimeSpan> upperBounds)
		{
            // There is one bin per upper bound and no extra bin. Null or empty values give all
            // zeros.
            var histogram = new List<int>();
		    for (var i = 0; i < upperBounds.Count; i++)
            {
                histogram.Add(0);
            }

            if (values != null && values.Any() && upperBounds.Count > 0)
            {

                foreach (var value in values)
                {
                    //should always work since a value > upperbound is in the last bin
                    for (var i = 0; i < upperBounds.Count; i++)
                    {
                        if (value <= upperBounds[i])
                        {
                            histogram[i]++;
                            break;
                        }
                    }
                }
            }
		    
		    
			return histogram;
		}

		/// <summary>
		/// Equal-width bounds from min to max: min 10s, max 30s and 4 buckets give 15s, 20s, 25s,
		/// 30s. Empty or all-equal values return no bounds.
		/// </summary>
		public static  List<TimeSpan> CalculateUpperBounds(int buckets, IEnumerable<TimeSpan> values)
		{
			var upperBounds= new List<TimeSpan>();
            if (values.Any())
            {
                
                var max = values.Max();
                var min = values.Min();
                var diff = max - min;
                    //lower bound is min and is not in upperBounds
                if (max > min)
                {
                    for (var i = 1; i < buckets; i++)
                    {
                        // Casting i to double keeps i / buckets from being truncated to zero by
                        // integer division.
                        upperBounds.Add(min + new TimeSpan((long)(diff.Ticks * (double)i / buckets)));
                    }
                    //last bin contains all values greater than second largest value
                    //But it is also upper Bound for other values of value > second largest value
                    upperBounds.Add(max);
                }
            }
		    return upperBounds;
		}
	}
}
