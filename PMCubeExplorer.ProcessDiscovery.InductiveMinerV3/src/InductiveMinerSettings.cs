namespace PMCubeExplorer.ProcessDiscovery.InductiveMinerV3
{
    /// <summary>
    /// Settings of the inductive miner; both thresholds lie in [0, 1].
    /// </summary>
    public class InductiveMinerSettings : AbstractMinerSettings
    {
        private double _InfrequentBehaviorThreshold;
        private double _FilterMinRatio;
        private bool _IsFilterEventLogBeforeMining;
        private bool _IsConvertToPetriNet;

        public InductiveMinerSettings()
        {
            InfrequentBehaviorThreshold = 0.2;
            FilterMinRatio = 0.1;
        }

        /// <summary>
        /// A single activity is a leaf only when the mean trace length is this close to 1, and
        /// directly-follows counts below this share of the largest are dropped when no cut is found.
        /// </summary>
        public double InfrequentBehaviorThreshold
        {
            get { return _InfrequentBehaviorThreshold; }
            set { _InfrequentBehaviorThreshold = value; OnPropertyChanged("InfrequentBehaviorThreshold"); }
        }

        /// <summary>
        /// Variants followed by fewer than this share of the cases are left out before mining.
        /// </summary>
        public double FilterMinRatio
        {
            get { return _FilterMinRatio; }
            set { _FilterMinRatio = value; OnPropertyChanged("FilterMinRatio"); }
        }

        public bool IsFilterEventLogBeforeMining
        {
            get { return _IsFilterEventLogBeforeMining; }
            set { _IsFilterEventLogBeforeMining = value; OnPropertyChanged("IsFilterEventLogBeforeMining"); }
        }

        public bool IsConvertToPetriNet
        {
            get { return _IsConvertToPetriNet; }
            set { _IsConvertToPetriNet = value; OnPropertyChanged("IsConvertToPetriNet"); }
        }

        public override void Validate()
        {
            if (!(InfrequentBehaviorThreshold >= 0 && InfrequentBehaviorThreshold <= 1))
                throw new MinerSettingException<double>("Infrequent behavior threshold", InfrequentBehaviorThreshold);
            if (!(FilterMinRatio >= 0 && FilterMinRatio <= 1))
                throw new MinerSettingException<double>("Filter minimum ratio", FilterMinRatio);
        }

        public override AbstractMinerSettings Clone()
        {
            return new InductiveMinerSettings()
            {
                InfrequentBehaviorThreshold = InfrequentBehaviorThreshold,
                FilterMinRatio = FilterMinRatio,
                IsFilterEventLogBeforeMining = IsFilterEventLogBeforeMining,
                IsConvertToPetriNet = IsConvertToPetriNet
            };
        }
    }
}
