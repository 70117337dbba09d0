using System;
using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.Database
{
    /// <summary>
    /// One plugin per database dialect. It supplies the formatter, the configurator and the
    /// settings type, and builds connection providers from settings of that type. ResetConfigurator
    /// puts fresh settings into the configurator.
    /// </summary>
    public interface IDatabasePlugin: IPlugin
    {
        /// <summary>
        /// The formatter of the plugin, defines the dialect supported by the plugin
        /// </summary>
        DatabaseFormatter Formatter { get; }

        /// <summary>
        /// the configurator for the databas connrection
        /// </summary>
        IConnectionConfigurator Configurator { get; }

        /// <summary>
        /// builds a connection using settings
        /// </summary>
        /// <param name="settings">the database specific program settings</param>
        /// <returns>a database connection provider</returns>
        IDBConnectionProvider BuildConnectionProvider(IDatabaseSettings settings);
        
        /// <summary>
        /// the type of the database specific program settings returned by recievieng an configurator
        /// </summary>
        Type SettingsType { get; }

        /// <summary>
        /// initialize the configurator with new settings
        /// </summary>
        void ResetConfigurator();
    }
}
