using System;
using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.VisualizationV3.Style
{
    /// <summary>
    /// The DiffStatus colouring of one model type's diffs, a toggle in its Differences group, which
    /// the diff view switches on. A plug-in assembly exports it for its model type.
    /// </summary>
    public abstract class DiffStatusStyleOperationPlugin : IStyleOperationPlugin
    {
        public abstract Type ModelType { get; }

        public string Name { get { return "Differences (" + ModelType.Name + ")"; } }

        public string OperationKey { get { return "DiffStatus"; } }

        public string OperationGroup { get { return StyleOperationGroups.DiffStatus; } }

        public string Label { get { return "Differences"; } }

        public IStyleOperation CreateOperation() { return new DiffStatusStyleOperation(); }

        public string IconResourceName { get { return null; } }

        public Type OperationType { get { return typeof(DiffStatusStyleOperation); } }
    }
}
