using System.Collections.Generic;
using System.Windows;

namespace PMCubeExplorer.Commons.UI.Dialogs
{
    /// <summary>
    /// Shows lines of text; ShowDialog gives true when the user continues.
    /// </summary>
    public partial class TextListDialog
    {
        public TextListDialog(IEnumerable<string> lines)
        {
            InitializeComponent();
            LinesListBox.ItemsSource = lines;
        }

        private void ContinueButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
