/*
 * Shows generated SQL text in a window whose title names the cell it belongs to.
 */
using System.Windows;

namespace PMCubeExplorer.MainV3.Dialogs
{
    /// <summary>
    /// Interaction logic for SqlDialog.xaml
    /// </summary>
    public partial class SqlDialog : Window
    {
        public SqlDialog(string sql, string cellLabel)
        {
            InitializeComponent();

            SqlTextBlock.Text = sql;
            Title = "SQL code (" + cellLabel + ")";
        }
    }
}
