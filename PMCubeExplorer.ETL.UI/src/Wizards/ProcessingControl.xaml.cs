using System.Windows.Controls;

namespace PMCubeExplorer.ETL.UI.Wizards
{
    /// <summary>
    /// The last page of a wizard that processes data: shows the outcome once the work is done.
    /// </summary>
    public partial class ProcessingControl : UserControl
    {
        public ProcessingControl()
        {
            InitializeComponent();
        }

        public void ShowResultMessage(string message)
        {
            ResultTextBlock.Text = message;
        }
    }
}
