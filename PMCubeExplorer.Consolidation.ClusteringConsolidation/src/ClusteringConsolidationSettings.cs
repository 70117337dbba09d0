/*
 * Holds the DBSCAN parameters and the output mode, raising a property-changed notification on
 * every set. The defaults are Eps 0.1, MinPoints 2 and representatives only.
 */
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.Commons;
using System.Runtime.CompilerServices;

namespace PMCubeExplorer.Consolidation.ClusteringConsolidation
{
    public class ClusteringConsolidationSettings : AbstractConsolidationSettings
    {
        private double _Eps;
        private int _MinPoints;
        private ClusteringMode _Result;

        public ClusteringConsolidationSettings()
        {
            Eps = 0.1;
            MinPoints = 2;
            Result = ClusteringMode.ClusterRepresentativesOnly;
        }

        public override bool IsValid()
        {
            // Eps must lie within 0 to 1 inclusive, and MinPoints must be at least 1.
            if (Eps < 0 || Eps > 1) return false;
            if (MinPoints < 1) return false;
            return true;
        }

        public double Eps
        {
            get { return _Eps; }
            set
            {
                _Eps = value;
                OnPropertyChanged("Eps");
            }
        }

        public int MinPoints
        {
            get { return _MinPoints; }
            set
            {
                _MinPoints = value;
                OnPropertyChanged("MinPoints");
            }
        }

        public ClusteringMode Result
        {
            get { return _Result; }
            set
            {
                _Result = value;
                OnPropertyChanged("Result");
            }
        }


        /// <summary>
        /// Receives the full clustering result on the dispatcher thread after each run; when it is
        /// null, the result is not passed on.
        /// </summary>
        internal SetClusteringResultCallback Callback { get; set; }
        
        public override AbstractConsolidationSettings Clone()
        {
            // The callback is copied by reference, so a clone reports to the same receiver.
            return new ClusteringConsolidationSettings()
            {
                Eps = this.Eps,
                MinPoints = this.MinPoints,
                Result = this.Result,
                Callback = this.Callback
            };
        }
    }
}
