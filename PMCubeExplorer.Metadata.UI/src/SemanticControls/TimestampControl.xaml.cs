/*
 * Edits a Timestamp concept. The constructor stores the given object and makes it the format text
 * box's DataContext, so edits go straight into that object.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.ComponentModel;
using PMCubeExplorer.Metadata.Concept;

namespace PMCubeExplorer.Metadata.UI.SemanticControls
{
    public partial class TimestampControl : UserControl, INotifyPropertyChanged
    {
        private Timestamp _Timestamp;
        public Timestamp Timestamp
        {
            get { return _Timestamp; }
            // Raises PropertyChanged, but FormatTextBox keeps the object set in the constructor.
            set { this._Timestamp = value; OnPropertyChanged("Timestamp"); }

        }

        public TimestampControl(Timestamp timestamp)
        {
            InitializeComponent();
            this.Timestamp = timestamp;
            this.FormatTextBox.DataContext = Timestamp;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // The handler is copied first, so an unsubscribe between the null check and the call
            // cannot leave a null delegate.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
