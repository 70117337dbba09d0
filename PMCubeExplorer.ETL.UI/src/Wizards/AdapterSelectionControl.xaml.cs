/*
 * Lets the user pick an adapter plug-in from a list box. The choice is held in a dependency
 * property so that the wizard can read and bind it, and the page may proceed only once a choice
 * has been made.
 */
using System.Windows;
using System.Windows.Controls;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.ETL.Adapter;

namespace PMCubeExplorer.ETL.UI.Wizards
{
    /// <summary>
    /// Lists the adapter plug-ins that the PluginManager found; the chosen one reads the data source.
    /// </summary>
    public partial class AdapterSelectionControl : UserControl, IWizardContent
    {
        public static readonly DependencyProperty SelectedAdapterPluginProperty =
            DependencyProperty.Register("SelectedAdapterPlugin", typeof(IAdapterPlugin), typeof(AdapterSelectionControl));

        public AdapterSelectionControl()
        {
            InitializeComponent();
            AdapterListBox.ItemsSource = PluginManager.Instance.GetPlugins<IAdapterPlugin>();
        }

        public IAdapterPlugin SelectedAdapterPlugin
        {
            get { return (IAdapterPlugin)GetValue(SelectedAdapterPluginProperty); }
            set { SetValue(SelectedAdapterPluginProperty, value); }
        }

        public bool CanProceed
        {
            // This is computed from the dependency property on every read and stores nothing
            // itself.
            get { return SelectedAdapterPlugin != null; }
        }
    }
}
