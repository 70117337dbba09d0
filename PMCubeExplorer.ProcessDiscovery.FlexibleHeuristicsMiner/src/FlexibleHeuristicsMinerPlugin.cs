/*
 * Exports itself as an IPlugin for MEF and offers a process discovery miner: display name,
 * settings file filter and type, a factory for the miner and a cached settings editor.
 * CreateInstance accepts only FlexibleHeuristicsMinerSettings and hands it to
 * FlexibleHeuristicsMinerReImpl.
 */
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.Metadata;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;

namespace PMCubeExplorer.ProcessDiscovery.FlexibleHeuristicsMiner
{
    [Export(typeof(IPlugin))]
    public class FlexibleHeuristicsMinerPlugin : IProcessDiscoveryPlugin
    {
        Configurator _Configurator;

        public string Name
        {
            get { return "Flexible Heuristics Miner"; }
        }

        public string SettingsFileFilter
        {
            get { return "Flexible Heuristics Miner Settings (*.fhms)|*.fhms"; }
        }

        public Type SettingsType
        {
            get { return typeof(FlexibleHeuristicsMinerSettings); }
        }

        /// <summary>
        /// Empty: these settings add no extra types for the serializer; a new list is made on each
        /// get.
        /// </summary>
        public List<Type> SerializationTypes
        {
            get { return new List<Type>(); }
        }

        public IMiner CreateInstance(AbstractMinerSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            // The null check comes first, so null gets ArgumentNullException and a wrong type gets
            // ArgumentException naming that type.
            if (!(settings is FlexibleHeuristicsMinerSettings))
            {
                throw new ArgumentException("unexpected argument type: " + settings.GetType(), "settings");
            }

            return new FlexibleHeuristicsMinerReImpl(settings as FlexibleHeuristicsMinerSettings);
        }

        /// <summary>
        /// Creates the configurator once, on the UI thread; the label catalog is not used.
        /// </summary>
        public IMinerConfigurator GetConfigurator(Dictionary<IAttribute, IEnumerable<string>> labelCatalog)
        {
            // Dispatcher.Invoke blocks until the UI thread has built the configurator, so the
            // field is set before the return below.
            if (_Configurator == null)
            {
                Application.Current.Dispatcher.Invoke(() => _Configurator = new Configurator());
            }

            return _Configurator;
        }
    }
}
