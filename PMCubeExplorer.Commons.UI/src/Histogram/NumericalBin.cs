/*
 * A histogram bin over an interval of any comparable T, adding to AbstractBin a Width, a
 * membership test and a label in interval notation. Each bound and inclusive flag raises
 * PropertyChanged through the base class's OnPropertyChanged when set. Both inclusive flags start
 * false, so a new bin excludes both bounds until they are set.
 */
using System;

namespace PMCubeExplorer.Commons.UI.Controls.Histogram
{
    /// <summary>
    /// A bin of numbers between two bounds; the inclusive flags decide whether a bound belongs to it.
    /// </summary>
    public class NumericalBin<T> : AbstractBin, IInterval<T> where T : IComparable<T>
    {
        private T _LowerBound;
        private T _UpperBound;
        private bool _IsLowerBoundInclusive;
        private bool _IsUpperBoundInclusive;

        public T LowerBound
        {
            get { return _LowerBound; }
            set
            {
                _LowerBound = value;
                OnPropertyChanged("LowerBound");
            }
        }

        public T UpperBound
        {
            get { return _UpperBound; }
            set
            {
                _UpperBound = value;
                OnPropertyChanged("UpperBound");
            }
        }

        public bool IsLowerBoundInclusive
        {
            get { return _IsLowerBoundInclusive; }
            set
            {
                _IsLowerBoundInclusive = value;
                OnPropertyChanged("IsLowerBoundInclusive");
            }
        }

        public bool IsUpperBoundInclusive
        {
            get { return _IsUpperBoundInclusive; }
            set
            {
                _IsUpperBoundInclusive = value;
                OnPropertyChanged("IsUpperBoundInclusive");
            }
        }

        public override double Width
        {
            get
            {
                var width = Convert.ToDouble(UpperBound) - Convert.ToDouble(LowerBound);
                return width > 0 ? width : 1;
            }
        }

        public override bool IsValueInBin(object obj)
        {
            // A null or a value of another type is never in the bin; a boxed int, for example,
            // does not match a bin of double.
            if (!(obj is T))
                return false;
            var value = (T)obj;
            var lower = value.CompareTo(LowerBound);
            var upper = value.CompareTo(UpperBound);
            // For [0, 10): 0 gives lower = 0, which passes ≥ 0, while 10 gives upper = 0, which
            // fails < 0, so 10 falls into the next bin.
            return (IsLowerBoundInclusive ? lower >= 0 : lower > 0)
                   && (IsUpperBoundInclusive ? upper <= 0 : upper < 0);
        }

        public override string Label
        {
            // For example "[0, 10)" with the lower bound inclusive and the upper one exclusive.
            get { return string.Format("{0}{1}, {2}{3}", IsLowerBoundInclusive ? '[' : '(', LowerBound, UpperBound, IsUpperBoundInclusive ? ']' : ')'); }
        }
    }
}
