using System;
using System.Text;
using System.Windows;
using log4net;

namespace PMCubeExplorer.Commons
{
    /// <summary>
    /// Shows an exception with its type, stack trace and inner exceptions.
    /// </summary>
    public partial class ExceptionDialog
    {
        private static readonly ILog _Logger = LogManager.GetLogger(typeof(ExceptionDialog));

        public ExceptionDialog(Exception e)
        {
            InitializeComponent();
            MessageTextBlock.Text = e.Message;
            var details = new StringBuilder();
            for (var current = e; current != null; current = current.InnerException)
            {
                details.AppendLine(current.GetType().FullName + ": " + current.Message);
                details.AppendLine(current.StackTrace);
                details.AppendLine();
            }
            DetailsTextBox.Text = details.ToString();
        }

        /// <summary>
        /// May be called from any thread: the dialog is shown on the UI thread. Without a running
        /// application the exception is only logged.
        /// </summary>
        public static void ShowException(Exception e)
        {
            _Logger.Error(e);
            var application = Application.Current;
            if (application == null)
            {
                return;
            }
            application.Dispatcher.Invoke(new Action(() =>
            {
                var dialog = new ExceptionDialog(e);
                if (application.MainWindow != null && application.MainWindow.IsLoaded)
                {
                    dialog.Owner = application.MainWindow;
                }
                dialog.ShowDialog();
            }));
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
