/*
 * Serves as the base for filters, holding a FilterOperator whose setter raises PropertyChanged so
 * views bound to the operator update.
 */
using System.ComponentModel;

namespace PMCubeExplorer.DataSelection.Filter
{
    public abstract class AbstractFilter : INotifyPropertyChanged
    {
        private FilterOperator _Operator;
        public FilterOperator Operator
        {
            get { return _Operator; }
            set { _Operator = value; OnPropertyChanged("Operator"); }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The local copy keeps the null check and the call on the same delegate.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
