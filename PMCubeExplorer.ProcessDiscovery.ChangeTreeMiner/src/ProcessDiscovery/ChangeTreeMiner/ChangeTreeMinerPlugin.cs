/*
 * Plugin entry point that presents the Change Tree Miner to the host: its display name, settings
 * file filter and settings type. CreateInstance builds a miner, but only from
 * ChangeTreeMinerSettings. The configuration control is created once on the WPF dispatcher thread
 * and then cached, so later calls return the same control whatever label catalog they pass.
 */
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.Metadata;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;

namespace PMCubeExplorer.ProcessDiscovery.ChangeTreeMiner
{
    /// <summary>
    /// The MEF export lets composition discover this class as an IPlugin.
    /// </summary>
    [Export(typeof(IPlugin))]
    public class ChangeTreeMinerPlugin : IProcessDiscoveryPlugin
    {
        #region Fields

        Configurator _Configurator;

        #endregion

        #region Properties

        public string Name
        {
            get { return "Change Tree Miner"; }
        }

        public string SettingsFileFilter
        {
            get { return "Change Tree Miner Settings (*.ctms)|*.ctms"; }
        }

        public Type SettingsType
        {
            get
            {
                return typeof(ChangeTreeMinerSettings);
            }
        }

        /// <summary>
        /// A new empty list is returned on each call, so no extra types are registered for settings
        /// serialization.
        /// </summary>
        public List<Type> SerializationTypes
        {
            get
            {
                return new List<Type>();
            }
        }

        #endregion

        #region Methods

        public IMiner CreateInstance(AbstractMinerSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            // Any other AbstractMinerSettings subclass is rejected by its runtime type before the
            // cast.
            if (!(settings is ChangeTreeMinerSettings))
            {
                throw new ArgumentException("unexpected argument type: " + settings.GetType(), "settings");
            }

            return new ChangeTreeMinerImpl(settings as ChangeTreeMinerSettings);
        }

        public IMinerConfigurator GetConfigurator(Dictionary<IAttribute, IEnumerable<string>> labelCatalog)
        {
            if (_Configurator == null)
            {
                // Invoke runs synchronously on the UI thread, because a WPF UserControl must be
                // created there; _Configurator is set by the time it returns.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    _Configurator = new Configurator(labelCatalog);
                });
            }

            return _Configurator;
        }

        #endregion
    }
}
