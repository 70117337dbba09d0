/*
 * Lets the user pick a lower and an upper percentile, then adds a TimeEnhancementOperation built
 * from them to the enhancement level and runs the enhancement operations under the main progress
 * indicator before closing. Both percentile properties raise PropertyChanged, so the sliders and
 * text boxes bound to them stay in step.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using PMCubeExplorer.MainV3.Operation;
using PMCubeExplorer.MainV3.Utils;
using PMCubeExplorer.TimeEnhancement;

namespace PMCubeExplorer.MainV3.Dialogs
{
    public partial class TimeEnhancementDialog : Window, INotifyPropertyChanged
    {
        int _LowerPercentile;
        int _UpperPercentile;

        public int LowerPercentile
        {
            get { return _LowerPercentile; }
            set { _LowerPercentile = value; OnPropertyChanged("LowerPercentile"); }
        }

        public int UpperPercentile
        {
            get { return _UpperPercentile; }
            set { _UpperPercentile = value; OnPropertyChanged("UpperPercentile"); }
        }

        public TimeEnhancementDialog()
        {
            InitializeComponent();

            // Each of the four controls gets this window as its DataContext, so their bindings
            // resolve to LowerPercentile and UpperPercentile.
            LowerPercentileSlider.DataContext = this;
            LowerPercentileTextBox.DataContext = this;
            UpperPercentileSlider.DataContext = this;
            UpperPercentileTextBox.DataContext = this;

            // The starting values are 25 and 75, and they reach the controls through
            // PropertyChanged.
            LowerPercentile = 25;
            UpperPercentile = 75;
        }

        #region <<PropertyChanged Stuff>>

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

        private void ModernButton_Click(object sender, RoutedEventArgs e)
        {
            // The percentiles are read only once, here, so later edits in the dialog do not change
            // the queued operation.
            IEnhancementOperation operation = new TimeEnhancementOperation(LowerPercentile, UpperPercentile);
            OperationManager.Instance.EnhancementOperationLevel.AddOperation(operation);

            // The progress maximum is requested for the IEnhancementOperation type, which matches
            // the level the operation was just added to.
            UiUtil.MainProgressIndicatorExec(() => OperationManager.Instance.ExecuteEnhancementOperations(),
                OperationManager.Instance.GetMaxProgress(typeof(IEnhancementOperation)));
            
            Close();
        }
    }
}
