/*
 * Operation that maps a grid of log metrics to matching grids of process models and
 * representativity, naming its plugin and settings.
 */
using PMCubeExplorer.Commons.Enumerations;
using PMCubeExplorer.Commons.Operation;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.ProcessModel;
using System;

namespace PMCubeExplorer.ProcessDiscovery
{
    public interface IProcessDiscoveryOperation : IOperation<ILogMetrics[,], Tuple<IProcessModel[,],Representativity[,]>>
    {
        AbstractMinerSettings Settings { get; }

        String PluginName { get; }

    }
}
