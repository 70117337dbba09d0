using System;
using System.Runtime.CompilerServices;
using PMCubeExplorer.Database;
using PMCubeExplorer.Database.MySql;
using PMCubeExplorer.Database.PostgreSql;

namespace PMCubeExplorer.Tests.Database
{
    /// <summary>
    /// A throwaway database on a shared test server, "PG" or "MYSQL", reached through that server's
    /// database plug-in with the settings in the PMC_{server}_* variables; Dispose drops it.
    /// </summary>
    public sealed class TestDatabase : IDisposable
    {
        private readonly IDBConnectionProvider admin;

        public IDatabasePlugin Plugin { get; private set; }

        /// <summary>Settings of the throwaway database.</summary>
        public DefaultDatabaseSettings Settings { get; private set; }

        public TestDatabase(string server)
        {
            Plugin = PluginOf(server == "PG" ? typeof(PostgreSqlConnectionProviderPlugin) : typeof(MySqlConnectionProviderPlugin));
            admin = Plugin.BuildConnectionProvider(ServerSettings(server));
            admin.Connect();
            Settings = ServerSettings(server);
            Settings.DatabaseName = "pmc_t_" + Guid.NewGuid().ToString("N");
            admin.ExecuteSQL("CREATE DATABASE " + Settings.DatabaseName);
        }

        /// <summary>
        /// The plug-in without its constructor, which builds the WPF configurator; the members that
        /// build providers and formatters do not need it.
        /// </summary>
        public static IDatabasePlugin PluginOf(Type pluginType)
        {
            return (IDatabasePlugin)RuntimeHelpers.GetUninitializedObject(pluginType);
        }

        private DefaultDatabaseSettings ServerSettings(string server)
        {
            var settings = (DefaultDatabaseSettings)Activator.CreateInstance(Plugin.SettingsType);
            Func<string, string> env = key => Environment.GetEnvironmentVariable("PMC_" + server + "_" + key);
            settings.Name = server;
            settings.Server = env("HOST");
            settings.Port = env("PORT");
            settings.DatabaseName = env("DATABASE");
            settings.UserName = env("USER");
            settings.Password = env("PASSWORD");
            return settings;
        }

        /// <summary>A connected provider for the throwaway database, built by the plug-in.</summary>
        public IDBConnectionProvider Connect()
        {
            var provider = Plugin.BuildConnectionProvider(Settings);
            provider.Connect();
            return provider;
        }

        public void Dispose()
        {
            // Pooled connections stay open after Disconnect; PostgreSQL drops the database only with FORCE.
            admin.ExecuteSQL("DROP DATABASE " + Settings.DatabaseName + (Plugin is PostgreSqlConnectionProviderPlugin ? " WITH (FORCE)" : ""));
            admin.Disconnect();
        }
    }
}
