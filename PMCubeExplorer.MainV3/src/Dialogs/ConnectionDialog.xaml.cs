/*
 * A dialog that either loads metadata for the chosen connection settings and metadata file, or
 * reconnects with the last used connection. Each button hands its work to BusyIndicator.Execute
 * and then closes the window. The close is marshalled through the window's Dispatcher, so it runs
 * on the UI thread whichever thread executes the work.
 */
using PMCubeExplorer.Commons.UI;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace PMCubeExplorer.MainV3.Dialogs
{
    /// <summary>
    /// Interaction logic for ConnectionDialog.xaml
    /// </summary>
    public partial class ConnectionDialog : Window, INotifyPropertyChanged
    {
        public ConnectionDialog(Window owner)
        {
            InitializeComponent();

            // Setting Owner ties the dialog to the given window in WPF, so it stays above its
            // owner and is minimized and closed with it.
            this.Owner = owner;
        }

        private void OkayButton_Click(object sender, RoutedEventArgs e)
        {
            // The file name is read before the work starts and captured by the lambda, so the work
            // uses the value selected at click time.
            string filename = MetadataFileSelector.FileName;

            BusyIndicator.Execute(
                () =>
                {
                    Commands.DatabaseCommands.LoadMetadata(connectionControl.SelectedSettings, filename, BusyIndicator);
                    // Reached only after LoadMetadata returns; if it throws, the close is skipped
                    // and the dialog stays open.
                    this.Dispatcher.Invoke(new Action(() => { Close(); } ));
                }, false
            );
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        private void ToolBar_Loaded(object sender, RoutedEventArgs e)
        {
            // Delegates to the shared UiUtil handler, so toolbar setup is the same as in other
            // windows that use it.
            UiUtil.ToolBar_Loaded(sender, e);
        }

        private void LastUsedButton_Click(object sender, RoutedEventArgs e)
        {
            BusyIndicator.Execute(
                () =>
                {
                    Commands.DatabaseCommands.ConnectToLastUsedConnection(BusyIndicator);
                    // As in OkayButton_Click, the dialog closes only after
                    // ConnectToLastUsedConnection returns normally.
                    this.Dispatcher.Invoke(new Action(() => { Close(); }));
                }, false
            );
        }
    }
}
