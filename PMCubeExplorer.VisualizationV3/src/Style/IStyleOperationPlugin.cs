/*
 * Plugin contract that describes a style operation for display and grouping and creates
 * IStyleOperation instances on demand through CreateOperation.
 */
using PMCubeExplorer.Commons.Plugin;
using System;

namespace PMCubeExplorer.VisualizationV3.Style
{
    public interface IStyleOperationPlugin : IPlugin
    {
        Type ModelType { get; }

        string OperationKey { get; }

        string OperationGroup { get; }

        string Label { get; }

        IStyleOperation CreateOperation();

        string IconResourceName { get; }

        Type OperationType { get; }
    }
}
