/*
 * Holds MySQL connection settings with the port preset to 3306 and names
 * MySqlConnectionProviderPlugin as their plugin.
 */
using System;

namespace PMCubeExplorer.Database.MySql
{
    [Serializable]
    public class MySqlSettings : DefaultDatabaseSettings
    {
        public MySqlSettings()
        {
            Port = "3306";
        }

        public override Type PluginType
        {
            get { return typeof (MySqlConnectionProviderPlugin); }
        }
    }
}
