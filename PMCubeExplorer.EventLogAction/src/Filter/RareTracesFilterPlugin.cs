using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.Metadata;

namespace PMCubeExplorer.EventLogAction.Filter
{
    /// <summary>
    /// Filters each cell's simple event log by SimpleEventLog.FilterRareTraces.
    /// </summary>
    [Export(typeof(IPlugin))]
    public class RareTracesFilterPlugin : IEventLogActionPlugin
    {
        /// <summary>
        /// One settings object for every configurator, so that the dialog reads what the user set.
        /// </summary>
        private readonly RareTracesFilterSettings _Settings = new RareTracesFilterSettings();

        public string Name { get { return "Rare traces filter"; } }

        public string Label { get { return "Filter rare traces"; } }

        public ActionType ActionType { get { return ActionType.Filter; } }

        public Type DataType { get { return typeof(SimpleEventLog); } }

        public IExecutionDataAction CreateAction(IEventLogActionSettings settings)
        {
            return new RareTracesFilterAction((RareTracesFilterSettings)settings);
        }

        public IConfigurator GetConfigurator(Dictionary<IAttribute, IEnumerable<string>> labelCatalog)
        {
            return new RareTracesFilterConfigurator(_Settings);
        }
    }
}
