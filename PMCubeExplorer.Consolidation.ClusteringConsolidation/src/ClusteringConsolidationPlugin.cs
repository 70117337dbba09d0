/*
 * Offers clustering consolidation as an exported plugin. It builds one configurator at
 * construction and returns that same instance on every request, whatever catalog is passed. Each
 * consolidation gets a new consolidator built from its settings.
 */
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.Consolidation.ClusteringConsolidation.Metric;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.ProcessModel;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;

namespace PMCubeExplorer.Consolidation.ClusteringConsolidation
{
    [Export(typeof(IPlugin))]
    public class ClusteringConsolidationPlugin : IConsolidationPlugin
    {
        private IConsolidationConfigurator _Configurator;

        public IConsolidationConfigurator GetConfigurator(Dictionary<IAttribute, IEnumerable<string>> labelCatalog)
        {
            return _Configurator;
        }

        public string Name
        {
            get { return "Clustering Consolidation"; }
        }

        public ClusteringConsolidationPlugin()
        {
            // Invoke blocks until the configurator is built on the application's dispatcher
            // thread, so the field is set when the constructor returns.
            Application.Current.Dispatcher.Invoke(() =>
            {
                _Configurator = new Configurator();
            });
        }

        public IConsolidator CreateConsolidatorInstance(AbstractConsolidationSettings settings)
        {
            // A settings object of another type becomes null here, and the consolidator then falls
            // back to default settings.
            return new ClusteringConsolidator(settings as ClusteringConsolidationSettings);
        }
    }
}
