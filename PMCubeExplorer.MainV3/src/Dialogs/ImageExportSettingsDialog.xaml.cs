/*
 * Holds an ImageExporterSettings object in a dependency property so the dialog's bindings can edit
 * it, and reports the user's choice through DialogResult: true for OK, false for Cancel.
 */
using System.ComponentModel;
using System.Windows;
using PMCubeExplorer.MainV3.Export;

namespace PMCubeExplorer.MainV3.Dialogs
{
    public partial class ImageExportSettingsDialog : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// The default is null and the constructor creates no settings object, so Settings stays
        /// null until one is assigned from outside.
        /// </summary>
        public static readonly DependencyProperty SettingsProperty =
            DependencyProperty.Register("Settings", typeof(ImageExporterSettings), typeof(ImageExportSettingsDialog), new PropertyMetadata(null));

        public ImageExporterSettings Settings 
        {
            get { return (ImageExporterSettings)GetValue(SettingsProperty); } 
            set { SetValue(SettingsProperty, value); } 
        }

        public ImageExportSettingsDialog()
        {
            InitializeComponent();

            
        }

        private void OkayButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // When the window was opened with ShowDialog, setting DialogResult also closes it, so
            // no Close call is needed here.
            DialogResult = false;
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
    }
}
