/*
 * Declares a plugin that builds a configurator from a catalog of label values for each attribute,
 * and creates consolidators from settings.
 */
using System.Collections.Generic;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.Metadata;

namespace PMCubeExplorer.Consolidation
{
    public interface IConsolidationPlugin : IPlugin
    {
        IConsolidationConfigurator GetConfigurator(Dictionary<IAttribute, IEnumerable<string>> labelCatalog);

        IConsolidator CreateConsolidatorInstance(AbstractConsolidationSettings settings);
    }
}
