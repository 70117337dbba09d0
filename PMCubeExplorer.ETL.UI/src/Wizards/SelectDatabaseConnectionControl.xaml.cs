using System.Windows.Controls;
using PMCubeExplorer.Database;

namespace PMCubeExplorer.ETL.UI.Wizards
{
    /// <summary>
    /// Picks one of the saved database connections (or a new one) in the DatabaseSettingsControl.
    /// </summary>
    public partial class SelectDatabaseConnectionControl : UserControl
    {
        public SelectDatabaseConnectionControl()
        {
            InitializeComponent();
        }

        public IDatabaseSettings SelectedDatabaseConnection
        {
            get { return DatabaseSettingsControl.SelectedSettings; }
        }
    }
}
