using PMCubeExplorer.Metadata;

namespace PMCubeExplorer.DataSelection.Filter
{
    /// <summary>
    /// Filters cases by one dimension level and one chosen value of it on their events.
    /// </summary>
    public class EventDimensionCaseFilter : EventBasedCaseFilter
    {
        private DimensionLevel _Variable;
        public DimensionLevel Variable
        {
            get { return _Variable; }
            set
            {
                _Variable = value;
                // Each setter raises a change notice so bound views update.
                OnPropertyChanged("Variable");
            }
        }

        private DimensionLevelValue _Value;
        public DimensionLevelValue Value
        {
            get { return _Value; }
            set
            {
                _Value = value;
                OnPropertyChanged("Value");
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
            // Only the type name is returned, not the variable or value.
            return GetType().ToString();
        }
    }
}
