/*
 * Holds the miner's thresholds and flags as bindable properties, fills in defaults in the
 * constructor, and describes them as text in ToString. Validate checks ranges before a run, and
 * Clone makes an independent copy. A MinerSettingException from Validate carries the name and the
 * rejected value of the first failing setting. Nothing here clamps or corrects a value, so
 * out-of-range numbers stay stored until Validate is called.
 */
using System.Text;
using PMCubeExplorer.Commons;

namespace PMCubeExplorer.ProcessDiscovery.FlexibleHeuristicsMiner
{
    /// <summary>
    /// Thresholds for the miner. Every setter raises a property-changed notification so bound UI
    /// controls update.
    /// </summary>
    public class FlexibleHeuristicsMinerSettings : AbstractMinerSettings
    {
        /// <summary>
        /// These backing fields are meant to change only through the setters below, because writing
        /// a field directly skips the change notification and leaves bound controls showing the old
        /// value.
        /// </summary>
        private double _LengthOneThreshold;
        private double _LengthTwoThreshold;
        private double _AbsoluteDependencyThreshold;
        private double _RelativeToBestThreshold;
        private int _MinimumBindingFrequency;

        private double _LongDistanceThreshold;

        private bool _ConvertToPetriNet;

        #region UI properties

        public double LengthOneThreshold
        {
            get { return _LengthOneThreshold; }
            set
            {
                _LengthOneThreshold = value;
                // The notification fires on every assignment, even when the value does not change.
                // The name string must match the property name exactly, or listeners that compare
                // names will not react.
                OnPropertyChanged("LengthOneThreshold");
            }
        }

        public double LengthTwoThreshold
        {
            get { return _LengthTwoThreshold; }
            set
            {
                _LengthTwoThreshold = value;
                OnPropertyChanged("LengthTwoThreshold");
            }
        }

        public double AbsoluteDependencyThreshold
        {
            get { return _AbsoluteDependencyThreshold; }
            set
            {
                _AbsoluteDependencyThreshold = value;
                OnPropertyChanged("AbsoluteDependencyThreshold");
            }
        }

        public double RelativeToBestThreshold
        {
            get { return _RelativeToBestThreshold; }
            set
            {
                _RelativeToBestThreshold = value;
                OnPropertyChanged("RelativeToBestThreshold");
            }
        }

        public int MinimumBindingFrequency
        {
            get { return _MinimumBindingFrequency; }
            set
            {
                _MinimumBindingFrequency = value;
                OnPropertyChanged("MinimumBindingFrequency");
            }
        }

        public double LongDistanceThreshold
        {
            get { return _LongDistanceThreshold; }
            set
            {
                _LongDistanceThreshold = value;
                OnPropertyChanged("LongDistanceThreshold");
            }
        }

        public bool ConvertToPetriNet
        {
            get { return _ConvertToPetriNet; }
            set
            {
                _ConvertToPetriNet = value;
                OnPropertyChanged("ConvertToPetriNet");
            }
        }
        
        #endregion

        public FlexibleHeuristicsMinerSettings()
        {
            // Every default passes Validate. The four dependency thresholds and
            // LongDistanceThreshold sit at 0.9, inside 0..1, and the binding frequency of 5 is
            // positive.
            LengthOneThreshold = 0.9;
            LengthTwoThreshold = 0.9;
            AbsoluteDependencyThreshold = 0.9;
            // A difference measure for comparing against the best connection, so it is much
            // smaller than the absolute thresholds.
            RelativeToBestThreshold = 0.05;
            MinimumBindingFrequency = 5;

            LongDistanceThreshold = 0.9;

            ConvertToPetriNet = false;
        }



        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // The text has a header line and then one line per setting. Length Two is written
            // last, so the order differs from the property declarations, and the boolean is shown
            // as yes or no rather than True or False.
            sb.Append("Flexible Heuristics Miner settings").NewLine();
            sb.Tab().Append("Length One Threshold: ").Append(LengthOneThreshold).NewLine();
            sb.Tab().Append("Absolute Dependency Threshold: ").Append(AbsoluteDependencyThreshold).NewLine();
            sb.Tab().Append("Relative To Best Threshold: ").Append(RelativeToBestThreshold).NewLine();
            sb.Tab().Append("Minimum Binding Frequency: ").Append(MinimumBindingFrequency).NewLine();
            sb.Tab().Append("Long Distance Threshold: ").Append(LongDistanceThreshold).NewLine();
            sb.Tab().Append("Convert To Petri Net: ").Append(ConvertToPetriNet ? "yes" : "no").NewLine();
            sb.Tab().Append("Length Two Threshold: ").Append(LengthTwoThreshold).NewLine();
            return sb.ToString();
        }



        /// <summary>
        /// The checks run in a fixed order and stop at the first failure. For example, settings
        /// with LengthOneThreshold 1.5 and MinimumBindingFrequency 0 report only the length-one
        /// threshold. ConvertToPetriNet is not checked.
        /// </summary>
        public override void Validate()
        {
            // Every dependency threshold must lie in the closed range 0..1, and both bounds are
            // allowed.
            if (!CheckRange(LengthOneThreshold, 0, 1))
                throw new MinerSettingException<double>("Length one loops dependency threshold", LengthOneThreshold);
            if (!CheckRange(LengthTwoThreshold, 0, 1))
                throw new MinerSettingException<double>("Length two loops dependency threshold", LengthTwoThreshold);
            if (!CheckRange(AbsoluteDependencyThreshold, 0, 1))
                throw new MinerSettingException<double>("Absolute dependency threshold", AbsoluteDependencyThreshold);
            if (!CheckRange(RelativeToBestThreshold, 0, 1))
                throw new MinerSettingException<double>("Relative to best threshold", RelativeToBestThreshold);
            if (!CheckRange(LongDistanceThreshold, 0, 1))
                throw new MinerSettingException<double>("Long distance dependency threshold", LongDistanceThreshold);
            // The minimum binding frequency must be positive, so zero and negative values are
            // rejected.
            if (MinimumBindingFrequency <= 0)
                throw new MinerSettingException<int>("Minimum binding frequency", MinimumBindingFrequency);
        }

        /// <summary>
        /// Inclusive on both ends. A NaN value fails both comparisons and is rejected.
        /// </summary>
        private bool CheckRange(double value, double lowerBound, double upperBound)
        {
            // With bounds 0 and 1, the values 0, 0.9 and 1 pass, while -0.01 and 1.01 fail.
            return value >= lowerBound && value <= upperBound;
        }



        /// <summary>
        /// Copies each setting through its setter, so the clone raises its own change notifications
        /// and shares no state with the original.
        /// </summary>
        public override AbstractMinerSettings Clone()
        {
            // The constructor sets the defaults first, and the object initializer then overwrites
            // every listed property, so the clone matches the original even where it differs from
            // the defaults. Clone does not call Validate, so invalid values are copied as they
            // are.
            return new FlexibleHeuristicsMinerSettings()
            {
                AbsoluteDependencyThreshold = AbsoluteDependencyThreshold,
                ConvertToPetriNet = ConvertToPetriNet,
                LengthOneThreshold = LengthOneThreshold,
                LengthTwoThreshold = LengthTwoThreshold,
                LongDistanceThreshold = LongDistanceThreshold,
                MinimumBindingFrequency = MinimumBindingFrequency,
                RelativeToBestThreshold = RelativeToBestThreshold
            };
        }
    }
}
