/*
 * Holds the choices the fuzzy miner runs with: three metric plug-ins and five numbers, each
 * raising a change event when set. Validate checks them before use, and Clone gives a copy whose
 * numbers can change on their own. The constructor gives the numbers defaults; the plug-ins start
 * null, so a fresh object fails Validate until all three are chosen.
 */
using PMCubeExplorer.ProcessDiscovery.FuzzyMiner.Metric;

namespace PMCubeExplorer.ProcessDiscovery.FuzzyMiner
{
    /// <summary>
    /// The metrics and thresholds of the fuzzy miner (their meanings are the configurator's info
    /// texts); every threshold lies in [0, 1].
    /// </summary>
    public class FuzzyMinerSettings : AbstractMinerSettings
    {
        private IUnarySignificancePlugin _UnarySignificance;
        private IBinarySignificancePlugin _BinarySignificance;
        private IBinaryCorrelationPlugin _BinaryCorrelation;
        private double _PreserveThreshold;
        private double _RatioThreshold;
        private double _UtilityRatio;
        private double _EdgeCutoff;
        private double _NodeCutoff;

        /// <summary>
        /// Every default lies within [0, 1], so these values alone pass the threshold loop in
        /// Validate.
        /// </summary>
        public FuzzyMinerSettings()
        {
            PreserveThreshold = 0.6;
            RatioThreshold = 0.7;
            UtilityRatio = 0.75;
            EdgeCutoff = 0.2;
            NodeCutoff = 0.0;
        }

        public IUnarySignificancePlugin UnarySignificance
        {
            get { return _UnarySignificance; }
            set { _UnarySignificance = value; OnPropertyChanged("UnarySignificance"); }
        }

        public IBinarySignificancePlugin BinarySignificance
        {
            get { return _BinarySignificance; }
            set { _BinarySignificance = value; OnPropertyChanged("BinarySignificance"); }
        }

        public IBinaryCorrelationPlugin BinaryCorrelation
        {
            get { return _BinaryCorrelation; }
            set { _BinaryCorrelation = value; OnPropertyChanged("BinaryCorrelation"); }
        }

        public double PreserveThreshold
        {
            get { return _PreserveThreshold; }
            set { _PreserveThreshold = value; OnPropertyChanged("PreserveThreshold"); }
        }

        public double RatioThreshold
        {
            get { return _RatioThreshold; }
            set { _RatioThreshold = value; OnPropertyChanged("RatioThreshold"); }
        }

        public double UtilityRatio
        {
            get { return _UtilityRatio; }
            set { _UtilityRatio = value; OnPropertyChanged("UtilityRatio"); }
        }

        public double EdgeCutoff
        {
            get { return _EdgeCutoff; }
            set { _EdgeCutoff = value; OnPropertyChanged("EdgeCutoff"); }
        }

        public double NodeCutoff
        {
            get { return _NodeCutoff; }
            set { _NodeCutoff = value; OnPropertyChanged("NodeCutoff"); }
        }

        /// <summary>
        /// The first fault throws: the metrics are checked in the order activity significance, edge
        /// significance, edge correlation, then the five numbers in the order listed, so a message
        /// names only the first bad one.
        /// </summary>
        public override void Validate()
        {
            if (UnarySignificance == null)
                throw new MinerSettingException<object>("Activity significance", null);
            if (BinarySignificance == null)
                throw new MinerSettingException<object>("Edge significance", null);
            if (BinaryCorrelation == null)
                throw new MinerSettingException<object>("Edge correlation", null);
            foreach (double value in new[] { PreserveThreshold, RatioThreshold, UtilityRatio, EdgeCutoff, NodeCutoff })
            {
                // Written as a negated range test so NaN fails too, as both comparisons are false
                // for it; for example 1.0 passes and 1.01 throws with 1.01 as its value.
                if (!(value >= 0 && value <= 1))
                    throw new MinerSettingException<double>("Threshold", value);
            }
        }

        /// <summary>
        /// The metric plug-ins are shared, the values copied.
        /// </summary>
        public override AbstractMinerSettings Clone()
        {
            // The initializer runs after the constructor sets the defaults, so each default is
            // replaced by this object's value; later edits to the copy's numbers leave this object
            // unchanged.
            return new FuzzyMinerSettings()
            {
                UnarySignificance = UnarySignificance,
                BinarySignificance = BinarySignificance,
                BinaryCorrelation = BinaryCorrelation,
                PreserveThreshold = PreserveThreshold,
                RatioThreshold = RatioThreshold,
                UtilityRatio = UtilityRatio,
                EdgeCutoff = EdgeCutoff,
                NodeCutoff = NodeCutoff
            };
        }
    }
}
