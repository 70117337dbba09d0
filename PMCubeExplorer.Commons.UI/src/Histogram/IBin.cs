/*
 * Declares the contracts for histogram bins: IBin tests whether a value falls in the bin and
 * exposes its frequencies, densities, width and label, while IInterval<T> describes a range whose
 * two bounds can each be inclusive or exclusive.
 */
using System;

namespace PMCubeExplorer.Commons.UI.Controls.Histogram
{
    public interface IBin
    {
        bool IsValueInBin(Object obj);

        int AbsoluteFrequency { get; set; }
        double RelativeFrequency { get; set; }
        double AbsoluteFrequencyDensity { get; set; }
        double RelativeFrequencyDensity { get; set; }
        double Width { get; }
        string Label { get; }
    }

    public interface IInterval<T>
    {
        T LowerBound { get; set; }
        T UpperBound { get; set; }

        bool IsLowerBoundInclusive { get; set; }
        bool IsUpperBoundInclusive { get; set; }
    }
}
