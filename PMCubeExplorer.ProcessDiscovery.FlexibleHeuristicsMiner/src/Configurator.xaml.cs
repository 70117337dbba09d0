/*
 * Binds the editor's controls to a FlexibleHeuristicsMinerSettings object. The constructor
 * installs a fresh instance through the Settings setter, which also makes it the DataContext that
 * the XAML bindings read.
 */
using System.Windows.Controls;

namespace PMCubeExplorer.ProcessDiscovery.FlexibleHeuristicsMiner
{
    /// <summary>
    /// Edits the thresholds that the miner reads.
    /// </summary>
    public partial class Configurator : UserControl, IMinerConfigurator
    {
        private FlexibleHeuristicsMinerSettings FlexibleHeuristicsMinerSettings { get; set; }

        public Configurator()
        {
            InitializeComponent();
            Settings = new FlexibleHeuristicsMinerSettings();
        }

        public AbstractMinerSettings Settings
        {
            get { return FlexibleHeuristicsMinerSettings; }
            set
            {
                // The as cast yields null for any other settings type, so the getter returns null
                // and the bindings have no source.
                FlexibleHeuristicsMinerSettings = value as FlexibleHeuristicsMinerSettings;
                DataContext = FlexibleHeuristicsMinerSettings;
            }
        }
    }
}
