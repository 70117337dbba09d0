/*
 * Holds the two values that the data source page shares with the wizard, the adapter plug-in and
 * the chosen file path. Both are dependency properties, so the markup can bind to them.
 */
using System.Windows;
using System.Windows.Controls;
using PMCubeExplorer.ETL.Adapter;

namespace PMCubeExplorer.ETL.UI.Wizards
{
    /// <summary>
    /// Picks the data source file with the adapter's file filter and shows the adapter's options
    /// control, if it has one.
    /// </summary>
    public partial class SelectDataSourceControl : UserControl
    {
        public static readonly DependencyProperty AdapterPluginProperty =
            DependencyProperty.Register("AdapterPlugin", typeof(IAdapterPlugin), typeof(SelectDataSourceControl));

        /// <summary>
        /// The path defaults to an empty string rather than null. Reading it before a file is
        /// picked gives an empty string, for which File.Exists returns false.
        /// </summary>
        public static readonly DependencyProperty DataSourceFilePathProperty =
            DependencyProperty.Register("DataSourceFilePath", typeof(string), typeof(SelectDataSourceControl), new PropertyMetadata(string.Empty));

        public SelectDataSourceControl()
        {
            InitializeComponent();
        }

        public IAdapterPlugin AdapterPlugin
        {
            get { return (IAdapterPlugin)GetValue(AdapterPluginProperty); }
            set { SetValue(AdapterPluginProperty, value); }
        }

        public string DataSourceFilePath
        {
            get { return (string)GetValue(DataSourceFilePathProperty); }
            set { SetValue(DataSourceFilePathProperty, value); }
        }
    }
}
