/*
 * Registers the inductive miner as an IPlugin through a MEF export. It gives the miner's name, its
 * settings file filter and its settings type. CreateInstance builds a miner from a checked
 * InductiveMinerSettings object, and GetConfigurator builds one shared configurator the first time
 * it is asked for.
 */
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.Metadata;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;

namespace PMCubeExplorer.ProcessDiscovery.InductiveMinerV3
{
    [Export(typeof(IPlugin))]
    public class InductiveMinerPlugin : IProcessDiscoveryPlugin
    {
        /// <summary>
        /// Cached across calls, so every caller of GetConfigurator gets the same configurator
        /// instance.
        /// </summary>
        Configurator _Configurator;

        public string Name
        {
            get { return "Inductive Miner"; }
        }

        public string SettingsFileFilter
        {
            get { return "Inductive Miner Settings (*.ims)|*.ims"; }
        }

        public Type SettingsType
        {
            get { return typeof(InductiveMinerSettings); }
        }

        public List<Type> SerializationTypes
        {
            // A new empty list on each get, so the settings add no extra known types when
            // serialized.
            get { return new List<Type>(); }
        }

        public IMiner CreateInstance(AbstractMinerSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            // This runs after the null test because its message calls settings.GetType(). A
            // subclass of InductiveMinerSettings also passes.
            if (!(settings is InductiveMinerSettings))
            {
                throw new ArgumentException("unexpected argument type: " + settings.GetType(), "settings");
            }

            return new InductiveMinerImpl(settings as InductiveMinerSettings);
        }

        /// <summary>
        /// Creates the configurator once, on the UI thread; the label catalog is not used.
        /// </summary>
        public IMinerConfigurator GetConfigurator(Dictionary<IAttribute, IEnumerable<string>> labelCatalog)
        {
            if (_Configurator == null)
            {
                // Dispatcher.Invoke blocks until the UI thread has built the control, so the field
                // is set before it is returned.
                Application.Current.Dispatcher.Invoke(() => _Configurator = new Configurator());
            }

            return _Configurator;
        }
    }
}
