#region Namespaces

using System;
using System.Collections.Generic;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.Metadata;

#endregion

namespace PMCubeExplorer.EventLogAction
{
    /// <summary>
    /// A plugin that builds event log actions. CreateAction may be called many times with the same
    /// settings, once per grid cell and possibly from several threads at once, so it should not
    /// alter the settings it is given.
    /// </summary>
    public interface IEventLogActionPlugin : IPlugin
    {
        /// <summary>
        /// Creates the action.
        /// </summary>
        /// <param name="settings">The settings.</param>
        IExecutionDataAction CreateAction(IEventLogActionSettings settings);

        /// <summary>
        /// Gets the configurator.
        /// </summary>
        /// <param name="labelCatalog">The label catalog.</param>
        IConfigurator GetConfigurator(Dictionary<IAttribute, IEnumerable<string>> labelCatalog);

        /// <summary>
        /// Gets the label.
        /// </summary>
        /// <value>
        /// The label.
        /// </value>
        string Label { get; }

        /// <summary>
        /// Gets the type of the action.
        /// </summary>
        /// <value>
        /// The type of the action.
        /// </value>
        ActionType ActionType { get; }

        /// <summary>
        /// Gets the type of the data.
        /// </summary>
        /// <value>
        /// The type of the data.
        /// </value>
        Type DataType { get; }
    }
}
