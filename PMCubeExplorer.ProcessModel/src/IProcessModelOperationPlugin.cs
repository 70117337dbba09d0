/*
 * Plugin that builds a configurator from a catalog of attribute labels and creates an operation
 * from a settings object of the type a configurator exposes.
 */
using System.Collections.Generic;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.ProcessModel
{
    public interface IProcessModelOperationPlugin
        : IPlugin
    {
        IProcessModelOperation CreateOperation(AbstractProcessModelOperationSettings settings);

        IConfigurator GetConfigurator(Dictionary<IAttribute, IEnumerable<string>> labelCatalog);

        string Label { get; }
    }
}
