/*
 * MEF-exported plugin that describes PostgreSQL support. It keeps one configurator control to hand
 * out, builds connection providers from settings, and names the settings type and formatter to
 * use.
 */
using System;
using System.ComponentModel.Composition;
using PMCubeExplorer.Commons.Plugin;
using System.Windows;

namespace PMCubeExplorer.Database.PostgreSql
{
    [Export(typeof(IPlugin))]
    public class PostgreSqlConnectionProviderPlugin : IDatabasePlugin
    {
        PostgreSqlConfigurator _Configurator;

        public PostgreSqlConnectionProviderPlugin()
        {
            // The configurator is a WPF control, so it is created on the application's UI thread.
            // Invoke blocks until the control is built.
            Application.Current.Dispatcher.Invoke(
                () => {
                    _Configurator = new PostgreSqlConfigurator();
                }
            );
        }

        #region IDatabasePlugin Members

        public string Name
        {
            get { return "PostgreSQL"; }
        }

        public IConnectionConfigurator Configurator
        {
            get { return _Configurator; }
        }

        public IDBConnectionProvider BuildConnectionProvider(IDatabaseSettings settings)
        {
            return new PostgreSqlConnectionProvider(settings as PostgreSqlSettings);
        }

        public Type SettingsType
        {
            get { return typeof(PostgreSqlSettings); }
        }

        public void ResetConfigurator()
        {
            // Unlike the constructor, this creates the control on the calling thread and replaces
            // the previous instance.
            _Configurator = new PostgreSqlConfigurator();
        }

        public DatabaseFormatter Formatter
        {
            // Each read returns a new formatter.
            get { return new PostgreSqlFormatter(); }
        }

        #endregion
    }
}
