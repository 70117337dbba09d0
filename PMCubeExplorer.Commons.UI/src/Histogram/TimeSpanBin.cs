/*
 * Histogram bin covering an interval of TimeSpan values, where each end can be open or closed.
 * IsValueInBin checks a value against both bounds through the two Matches helpers. Width gives the
 * span in seconds, and Label renders it in interval notation. Every bound and flag setter raises a
 * property-changed notification.
 */
using System;

namespace PMCubeExplorer.Commons.UI.Controls.Histogram {
    public class TimeSpanBin : AbstractBin, IInterval<TimeSpan> {
        #region IInterface Implementation
        #region DataMembers
        private TimeSpan _LowerBound;
        private TimeSpan _UpperBound;
        private bool _IsLowerBoundInclusive;
        private bool _IsUpperBoundInclusive;
        #endregion

        #region Properties
        public TimeSpan LowerBound {
            get { return _LowerBound; }
            set {
                _LowerBound = value;
                OnPropertyChanged("LowerBound");
            }
        }


        public TimeSpan UpperBound {
            get { return _UpperBound; }
            set {
                _UpperBound = value;
                OnPropertyChanged("UpperBound");
            }
        }


        public bool IsLowerBoundInclusive {
            get { return _IsLowerBoundInclusive; }
            set {
                _IsLowerBoundInclusive = value;
                OnPropertyChanged("IsLowerBoundInclusive");
            }
        }


        public bool IsUpperBoundInclusive {
            get { return _IsUpperBoundInclusive; }
            set {
                _IsUpperBoundInclusive = value;
                OnPropertyChanged("IsUpperBoundInclusive");
            }
        }
        #endregion






        #endregion

        public override double Width {
            get {
                // The width is measured in seconds, so bounds 00:00:30 and 00:02:00 give 90. An
                // empty or inverted bin, where the upper bound is not above the lower, falls back
                // to width 1.
                if (UpperBound > LowerBound)
                    return (UpperBound - LowerBound).TotalSeconds;
                else
                    return 1;
            }
        }

        public override bool IsValueInBin(object obj) {
            // Null and non-TimeSpan input is rejected here, before the casts run.
            return obj != null && obj is TimeSpan
                   && MatchesLowerBound((TimeSpan)obj) && MatchesUpperBound((TimeSpan)obj);
        }

        private bool MatchesUpperBound(TimeSpan value) {
            // An inclusive upper bound admits the endpoint. With UpperBound at 60 s, a value of
            // exactly 60 s matches only when the flag is set.
            return IsUpperBoundInclusive ? value <= UpperBound : value < UpperBound;
        }

        private bool MatchesLowerBound(TimeSpan value) {
            return IsLowerBoundInclusive ? value >= LowerBound : value > LowerBound;
        }

        public override string Label {
            // Closed ends print as brackets and open ends as parentheses, so a closed lower and
            // open upper bound print as [00:00:10, 00:00:20).
            get { return string.Format("{0}{1}, {2}{3}", IsLowerBoundInclusive ? '[' : '(', LowerBound, UpperBound, IsUpperBoundInclusive ? ']' : ')'); }
        }
    }
}
