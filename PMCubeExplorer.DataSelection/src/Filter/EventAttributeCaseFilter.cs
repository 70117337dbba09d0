using PMCubeExplorer.Metadata;

namespace PMCubeExplorer.DataSelection.Filter
{
    /// <summary>
    /// Filters cases by a simple attribute compared with a value held as text.
    /// </summary>
    public class EventAttributeCaseFilter : EventBasedCaseFilter
    {
        private SimpleAttribute _Variable;

        public SimpleAttribute Variable
        {
            get { return _Variable; }
            set
            {
                _Variable = value;
                // Each setter raises a change notice so bound views update.
                OnPropertyChanged("Variable");
            }
        }

        private string _Value;

        public string Value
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
