using System;
using System.Collections.ObjectModel;
using System.Linq;
using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.ProcessDiscovery.ChangeTreeMiner
{
    public class ChangeTreeMinerSettings : AbstractMinerSettings
    {
        #region Constructor

        /// <summary>
        /// Defaults: both depth limit and n-gram mode off, with a depth of 5 ready once the limit
        /// is turned on.
        /// </summary>
        public ChangeTreeMinerSettings()
        {
            NGramLabels = new ObservableCollection<string>();
            UseMaxTreeDepth = false;
            UseNGram = false;
            MaxTreeDepth = 5;
        }

        #endregion

        #region Properties

        private int _MaxTreeDepth;
        /// <summary>
        /// Specifies the highest level to be drawn in the tree. Limits need to be set (UseMaxTreeDepth)
        /// </summary>
        public int MaxTreeDepth
        {
            get { return _MaxTreeDepth; }
            set 
            {
                _MaxTreeDepth = value;
                OnPropertyChanged("MaxTreeDepth");
            }
        }

        /// <summary>
        /// Labels to specify the ngram.
        /// </summary>
        public ObservableCollection<string> NGramLabels { get; set; }

        private bool _UseMaxTreeDepth;
        /// <summary>
        /// Whether to limit the tree to the maximum depth
        /// </summary>
        public bool UseMaxTreeDepth
        {
            get { return _UseMaxTreeDepth; }
            set 
            {
                _UseMaxTreeDepth = value;
                OnPropertyChanged("UseMaxTreeDepth");
            }
        }

        /// <summary>
        /// Create the ngram by specifying the labels
        /// </summary>
        private bool _UseNGram;
        public bool UseNGram
        {
            get { return _UseNGram; }
            set 
            {
                _UseNGram = value;
                OnPropertyChanged("UseNGram");
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Each rule applies only when its option is on, so an invalid depth or an empty label list
        /// is accepted while unused.
        /// </summary>
        public override void Validate()
        {
            if (UseMaxTreeDepth && MaxTreeDepth < 1)
            {
                throw new ArgumentException("max tree depth must be greater than 0", "MaxTreeDepth");
            }

            // Any() on a null NGramLabels throws ArgumentNullException, since the setter allows
            // null.
            if (UseNGram && !NGramLabels.Any())
            {
                throw new ArgumentException("you must specify at least one label to use ngram", "NGramLabels");
            }
        }

        /// <summary>
        /// The clone gets its own copy of the label list, so later edits leave it unchanged.
        /// </summary>
        public override AbstractMinerSettings Clone()
        {
            return new ChangeTreeMinerSettings()
            {
                MaxTreeDepth = this.MaxTreeDepth,
                NGramLabels = new ObservableCollection<string>(this.NGramLabels),
                UseMaxTreeDepth = this.UseMaxTreeDepth,
                UseNGram = this.UseNGram
            };
        }

        #endregion
    }
}
