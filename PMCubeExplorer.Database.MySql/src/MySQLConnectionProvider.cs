/*
 * Plugs MySQL into the host's database layer. The exported plugin builds the settings editor on
 * the UI thread. Given MySqlSettings, it creates a MySQLConnectionProvider that turns them into a
 * connection string and creates adapters and commands on the inherited Connection.
 */
using System.Windows;
using MySql.Data.MySqlClient;
using PMCubeExplorer.Commons.Plugin;
using System.ComponentModel.Composition;
using System.Text;
using System.Windows.Controls;
using System;
using System.Windows.Threading;

namespace PMCubeExplorer.Database.MySql
{
    public class MySQLConnectionProvider : AbstractDBConnectionProvider<MySqlDataAdapter, MySqlConnection, MySqlCommand>
    {
        private MySqlSettings Settings { get; set; }

        public override string Name
        {
            get { return "MySQL"; }
        }

        public MySQLConnectionProvider(MySqlSettings settings)
        {
            Settings = settings;
            Formatter = new MySqlFormatter();
        }

        public override string CreateConnectionString()
        {
            StringBuilder sb = new StringBuilder();
            // For example, Server "db", Port "3306", DatabaseName "cube", UserName "u" and
            // Password "p" give "Server=db;Port=3306;Database=cube;Uid=u;Pwd=p;".
            sb.Append("Server=").Append(Settings.Server).Append(";");
            sb.Append("Port=").Append(Settings.Port).Append(";");
            sb.Append("Database=").Append(Settings.DatabaseName).Append(";");
            sb.Append("Uid=").Append(Settings.UserName).Append(";");
            sb.Append("Pwd=").Append(Settings.Password).Append(";");
            return sb.ToString();
        }

        public override MySqlDataAdapter GetAdapter(string sql)
        {
            // Connection is inherited, so adapters and commands share whatever connection the base
            // holds.
            return new MySqlDataAdapter(sql, Connection);
        }

        public override MySqlConnection CreateConnection(string conString)
        {
            return new MySqlConnection(conString);
        }

        public override MySqlCommand GetCommand(string sql)
        {
            return new MySqlCommand(sql, Connection);
        }
    }


    [Export(typeof (IPlugin))]
    public class MySqlConnectionProviderPlugin : IDatabasePlugin, IPlugin
    {
        private MySqlConfigurator _Configurator;

        public MySqlConnectionProviderPlugin()
        {
            // WPF controls belong to the thread that creates them; Invoke runs this on the
            // application's UI thread and waits.
            Application.Current.Dispatcher.Invoke(() => {_Configurator = new MySqlConfigurator();});
        }

        public string Name
        {
            get { return "MySQL"; }
        }

        public IConnectionConfigurator Configurator
        {
            get { return _Configurator; }
        }

        public IDBConnectionProvider BuildConnectionProvider(IDatabaseSettings settings)
        {
            // Settings of another type become null here.
            return new MySQLConnectionProvider(settings as MySqlSettings);
        }

        public Type SettingsType
        {
            get { return typeof(MySqlSettings); }
        }

        public void ResetConfigurator()
        {
            // Created directly, without the dispatcher, so this needs calling on the UI thread.
            _Configurator = new MySqlConfigurator();
        }

        public DatabaseFormatter Formatter
        {
            get { return new MySqlFormatter(); }
        }
    }
}
