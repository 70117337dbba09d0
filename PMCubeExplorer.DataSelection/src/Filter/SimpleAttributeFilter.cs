using PMCubeExplorer.Metadata;

namespace PMCubeExplorer.DataSelection.Filter
{
    /// <summary>
    /// Compares a case or event attribute with a value; the value is written into the SQL as it is.
    /// </summary>
    public class SimpleAttributeFilter : AbstractFilter
    {
        private SimpleAttribute _Variable;

        public SimpleAttribute Variable
        {
            get { return _Variable; }
            set
            {
                _Variable = value;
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
    }
}
