/*
 * Binds the view to a rare traces settings object and returns the same object as its Settings.
 */
using System.Windows.Controls;

namespace PMCubeExplorer.EventLogAction.Filter
{
    /// <summary>
    /// Interaction logic for RareTracesFilterConfigurator.xaml
    /// </summary>
    public partial class RareTracesFilterConfigurator : UserControl, IConfigurator
    {
        private readonly RareTracesFilterSettings _Settings;

        public RareTracesFilterConfigurator(RareTracesFilterSettings settings)
        {
            InitializeComponent();
            _Settings = settings;
            // The data context is the settings object itself, not a copy, so edits made in the
            // view show up in what Settings returns.
            DataContext = settings;
        }

        public IEventLogActionSettings Settings
        {
            get { return _Settings; }
        }
    }
}
