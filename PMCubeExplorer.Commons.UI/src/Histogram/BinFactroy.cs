/*
 * Builds histogram bins: one categorical bin per supplied value, or ranges that split a numeric or
 * TimeSpan interval [min, max] into equal-width bins. The generic CreateBins<T>(binCount, min,
 * max) checks T and routes to the int, double or TimeSpan builder. Each range builder makes bins
 * that include their lower bound and exclude their upper bound, except the last bin, which ends
 * exactly at max and includes it. When min is not below max, a single closed bin [min, max] is
 * returned and binCount is ignored. All callers share one instance created eagerly.
 */
namespace PMCubeExplorer.Commons.UI.Controls.Histogram
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Linq;
  using System.Windows;
  using System.Windows.Controls;
  using Microsoft.Win32;

  /// <summary>
  /// Creates IBin based on the assumption that the values are linearly
  /// distributed from the minimum to the maximum value.
  /// </summary>
  public class BinFactroy
  {
    #region  Singleton Pattern
    /// <summary>
    /// Created once in the static initializer; with the private constructor, Instance is the only
    /// way to get an object.
    /// </summary>
    private static BinFactroy _Instance = new BinFactroy();
    private BinFactroy() { }
    /// <summary>
    /// Gets the single instance of BinFactory.
    /// </summary>
    /// <value>The instance.</value>
    public static BinFactroy Instance {
      get { return _Instance; }
    }
    #endregion
    #region Catergorical Bin
    /// <summary>
    /// Enumerates the input at once and keeps its order; duplicate values give duplicate bins, and
    /// an empty input gives an empty list.
    /// </summary>
    public IEnumerable<IBin> CreateBins<T>(
    IEnumerable<T> categories)
    {
      var bins = new List<IBin>();
      CategoricalBin<T> tmpBin;
      foreach ( T cat in categories )
      {
        tmpBin = new CategoricalBin<T>();
        tmpBin.Category = cat;
        bins.Add(tmpBin);
      }
      return bins;
    }
    #endregion
    #region Numerical Bin
    internal IEnumerable<IBin> CreateDoubleBins(int binCount, double min, double max)
    {
      var bins = new List<IBin>();
      
      // Equal min and max fall to the else branch and give one closed bin. A binCount of zero or
      // less with min below max skips the loop and returns an empty list.
      if ( min < max  )
      {
        double range = max - min;
        // Example: min 0, max 10, binCount 4 gives binSize 2.5 and bins [0,2.5), [2.5,5), [5,7.5),
        // [7.5,10].
        double binSize = range / binCount;
        for ( int binIndex = 0; binIndex < binCount; binIndex++ )
        {
          NumericalBin<double> tmpBin = new NumericalBin<double>();
          tmpBin.LowerBound = min + binIndex * binSize;
          tmpBin.IsLowerBoundInclusive = true;
          // The last bin takes max directly rather than a computed bound, so floating-point
          // rounding cannot leave max outside every bin.
          if ( binIndex == binCount - 1 )
          {
            tmpBin.UpperBound = max;
            tmpBin.IsUpperBoundInclusive = true;
          }
          else
          {
            tmpBin.UpperBound = min + ( binIndex+1 ) * binSize;
            tmpBin.IsUpperBoundInclusive = false;
          }
          bins.Add(tmpBin);
        }
      }
      else
      {
        bins.Add(new NumericalBin<double>
        {
          LowerBound = min,
          UpperBound = max,
          IsLowerBoundInclusive = true,
          IsUpperBoundInclusive = true
        });
      }
      return bins;
    }

    internal IEnumerable<IBin> CreateIntegerBins(int binCount, int min, int max)
    {
      var bins = new List<IBin>();

      if ( min < max )
      {
        int range = max - min;
        // Caps the count at the range when range < binCount, so each bin is at least one
        // integer wide. Example: min 0, max 3, binCount 10 gives 3 bins of size 1.0.
        binCount = range < binCount ? range : binCount;
        double binSize = (double)range / (binCount );
        for ( int binIndex = 0; binIndex < binCount; binIndex++ )
        {
          NumericalBin<int> tmpBin = new NumericalBin<int>();
          bins.Add(tmpBin);
          // The cast truncates. Example: min 0, max 10, binCount 4 gives binSize 2.5 and lower
          // bounds 0, 2, 5, 7.
          tmpBin.LowerBound = (int)(min + binIndex * binSize);
          tmpBin.IsLowerBoundInclusive = true;
          if ( binIndex == binCount - 1 )
          {
            tmpBin.UpperBound = max;
            tmpBin.IsUpperBoundInclusive = true;
          }
          else
          {
            // Uses the same truncated formula as the next bin's lower bound, so adjacent bins meet
            // without a gap or overlap; continuing the example, [0,2), [2,5), [5,7), [7,10].
            tmpBin.UpperBound = (int)(min + ( binIndex + 1 ) * binSize);
            tmpBin.IsUpperBoundInclusive = false;
          }
        }
      }
      else
      {
        bins.Add(new NumericalBin<int>
        {
          LowerBound = min,
          UpperBound = max,
          IsLowerBoundInclusive = true,
          IsUpperBoundInclusive = true
        });
      }
      return bins;
    }
#endregion
    #region TimeSpan
    /// <summary>
    /// Reached only through CreateBins&lt;T&gt; when T is TimeSpan.
    /// </summary>
    private IEnumerable<IBin> CreateTimeSpanBins(int binCount, TimeSpan min, TimeSpan max)
    {
      var bins = new List<IBin>();

      if ( min < max )
      {
        TimeSpan range = max - min;
        // Integer tick division drops the remainder, and the last bin absorbs it because it ends
        // at max. Example: a 10-tick range with 3 bins gives size 3 and bins [0,3), [3,6), [6,10].
        // A binCount of zero here throws DivideByZeroException.
        var binSize = range.Ticks / binCount;
        for ( int binIndex = 0; binIndex < binCount; binIndex++ )
        {
          var tmpBin = new TimeSpanBin();
          tmpBin.LowerBound = min + new TimeSpan(binIndex * binSize);
          tmpBin.IsLowerBoundInclusive = true;
          if ( binIndex == binCount - 1 )
          {
            tmpBin.UpperBound = max;
            tmpBin.IsUpperBoundInclusive = true;
          }
          else
          {
            tmpBin.UpperBound = min + new TimeSpan((binIndex + 1) * binSize);
            tmpBin.IsUpperBoundInclusive = false;
          }
          bins.Add(tmpBin);
        }
      }
      else
      {
        bins.Add(new TimeSpanBin
        {
          LowerBound = min,
          UpperBound = max,
          IsLowerBoundInclusive = true,
          IsUpperBoundInclusive = true
        });
      }
      return bins;
    }
    #endregion
    #region Dynamic

    /// <summary>
    /// Creates numerical bins based on lower and upper bounds.
    /// </summary>
    /// <param name="binCount">The bin count.</param>
    /// <param name="min">The minimum inclusive value.</param>
    /// <param name="max">The maximum inclusive value</param>
    internal IEnumerable<IBin> CreateBins<T>(int binCount, T min, T max)
    {
      // The dynamic casts let the generic value bind at run time to the concrete overload. Only
      // int, double and TimeSpan are handled, and any other T throws NotSupportedException.
      if ( typeof(T) == typeof(Int32) )
      {
        return CreateIntegerBins(binCount, (dynamic)min, (dynamic)max);
      }
      else if ( typeof(T) == typeof(Double) )
      {
        return CreateDoubleBins(binCount, (dynamic)min, (dynamic)max);
      }
      else if ( typeof(T) == typeof(TimeSpan) )
      {
        return CreateTimeSpanBins(binCount, (dynamic)min, (dynamic)max);
      }
      else
      {
        throw new NotSupportedException(string.Format("Type not supported: {0}", typeof(T)));
      }
    }
    #endregion
  }
}
