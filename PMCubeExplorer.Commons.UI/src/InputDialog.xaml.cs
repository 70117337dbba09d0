using System.Windows;

namespace PMCubeExplorer.Commons.UI.Controls
{
    /// <summary>
    /// Asks the user for one line of text.
    /// </summary>
    public partial class InputDialog
    {
        public InputDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The text entered, or null when the dialog is cancelled.
        /// </summary>
        public static string Show(string caption, string title)
        {
            var dialog = new InputDialog { Title = title };
            dialog.CaptionTextBlock.Text = caption;
            dialog.InputTextBox.Focus();
            return dialog.ShowDialog() == true ? dialog.InputTextBox.Text : null;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
