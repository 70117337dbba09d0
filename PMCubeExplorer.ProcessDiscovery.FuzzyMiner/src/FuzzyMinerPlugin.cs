/*
 * Exports the fuzzy miner as an IPlugin for MEF discovery and builds FuzzyMinerImpl from
 * FuzzyMinerSettings. Those settings hold metric plug-ins, so SerializationTypes lists the metric
 * type of every IMetricPlugin that PluginManager reports, for the serializer to accept. The
 * configurator is made once and reused.
 */
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.ProcessDiscovery.FuzzyMiner.Metric;
using PMCubeExplorer.Metadata;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;

namespace PMCubeExplorer.ProcessDiscovery.FuzzyMiner
{
    [Export(typeof(IPlugin))]
    public class FuzzyMinerPlugin : IProcessDiscoveryPlugin
    {
        Configurator _Configurator;

        public string Name
        {
            get { return "Fuzzy Miner"; }
        }

        public string SettingsFileFilter
        {
            get { return "Fuzzy Miner Settings (*.fms)|*.fms"; }
        }

        public Type SettingsType
        {
            get { return typeof(FuzzyMinerSettings); }
        }

        /// <summary>
        /// The settings hold metric plug-ins: the types of all loaded ones.
        /// </summary>
        public List<Type> SerializationTypes
        {
            // Built fresh on each get, so a metric plug-in loaded later shows up on the next call;
            // with no metric plug-ins the list is empty.
            get { return PluginManager.Instance.GetPlugins<IMetricPlugin>().Select(plugin => plugin.MetricType).ToList(); }
        }

        public IMiner CreateInstance(AbstractMinerSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            // Any other settings type is refused with an ArgumentException naming it.
            if (!(settings is FuzzyMinerSettings))
            {
                throw new ArgumentException("unexpected argument type: " + settings.GetType(), "settings");
            }

            return new FuzzyMinerImpl(settings as FuzzyMinerSettings);
        }

        /// <summary>
        /// Creates the configurator once, on the UI thread; the label catalog is not used.
        /// </summary>
        public IMinerConfigurator GetConfigurator(Dictionary<IAttribute, IEnumerable<string>> labelCatalog)
        {
            if (_Configurator == null)
            {
                // Runs synchronously on the UI thread, so _Configurator is set when Invoke
                // returns.
                Application.Current.Dispatcher.Invoke(() => _Configurator = new Configurator());
            }

            return _Configurator;
        }
    }
}
