/*
 * Exported through MEF as an IPlugin, this class is the entry point for Oracle support. It owns
 * the configurator control, builds connection providers from settings, and reports the settings
 * type and the formatter to use.
 */
using PMCubeExplorer.Commons.Plugin;
using System;
using System.ComponentModel.Composition;
using System.Windows;

namespace PMCubeExplorer.Database.Oracle
{
    [Export(typeof(IPlugin))]
    public class OracleConnectionProviderPlugin : IDatabasePlugin
    {
        /// <summary>
        /// User control that handles the settings
        /// </summary>
        private OracleConfigurator _Configurator;

        public OracleConnectionProviderPlugin()
        {
            // WPF controls belong to the thread that creates them, so Invoke runs the constructor
            // synchronously on the application's dispatcher thread, whatever thread constructs the
            // plugin.
            Application.Current.Dispatcher.Invoke(() => _Configurator = new OracleConfigurator());
        }


        public string Name
        {
            get { return "Oracle"; }
        }

        public IConnectionConfigurator Configurator
        {
            get { return _Configurator; }
        }

        public IDBConnectionProvider BuildConnectionProvider(IDatabaseSettings settings)
        {
            // Settings of any other type reach the provider as null, because of the "as" cast.
            return new OracleConnectionProvider(settings as OracleSettings);
        }

        public Type SettingsType
        {
            get { return typeof(OracleSettings); }
        }

        public void ResetConfigurator()
        {
            // This does not go through the dispatcher, so it creates the control on whichever
            // thread calls it.
            _Configurator = new OracleConfigurator();
        }

        public DatabaseFormatter Formatter
        {
            // Each read returns a new formatter instance.
            get { return new OracleSqlFormatter(); }
        }
    }
}
