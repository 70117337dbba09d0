using System.Collections.ObjectModel;
using PMCubeExplorer.Metadata;

namespace PMCubeExplorer.DataSelection.Filter
{
    /// <summary>
    /// Selects cases by a set of values of one dimension level.
    /// </summary>
    public class DimensionFilter : AbstractFilter
    {
        private DimensionLevel _DimensionLevel;

        /// <summary>
        /// Gets or sets the dimension level.
        /// </summary>
        /// <value>
        /// The dimension level.
        /// </value>
        public DimensionLevel DimensionLevel
        {
            get { return _DimensionLevel; }
            set
            {
                _DimensionLevel = value;
                // Each setter raises a change notice so bound views refresh; replacing the
                // collection notifies, but adding to it only fires the collection's own events.
                OnPropertyChanged("DimensionLevel");
            }
        }
        private ObservableCollection<DimensionLevelValue> _SelectedValues;

        /// <summary>
        /// Gets or sets the selected values.
        /// </summary>
        /// <value>
        /// The selected values.
        /// </value>
        public ObservableCollection<DimensionLevelValue> SelectedValues
        {
            get { return _SelectedValues; }
            set
            {
                _SelectedValues = value;
                OnPropertyChanged("SelectedValues");
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Prints only the type name, not the selected level or values.
            return GetType().ToString();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DimensionFilter" /> class.
        /// </summary>
        public DimensionFilter()
        {
            // Starts with an empty selection rather than null.
            SelectedValues = new ObservableCollection<DimensionLevelValue>();
        }
    }
}
