/*
 * Connection settings for PostgreSQL built on the shared default settings. The port starts at the
 * server's standard 5432, and PostgreSqlConnectionProviderPlugin is named as the plugin that
 * handles these settings.
 */
using System;

namespace PMCubeExplorer.Database.PostgreSql
{
    /// <summary>
    /// 接続要求を扱うクラスです。
    /// </summary>
    public class PostgreSqlSettings : DefaultDatabaseSettings
    {
        /// <summary>
        /// initializer
        /// </summary>
        public PostgreSqlSettings() : base()
        {
            Port = "5432";
        }

        /// <summary>
        /// DatabaseConnectionRequestが属する実装クラスを取得します。
        /// </summary>
        override public Type PluginType
        {
            get { return typeof(PostgreSqlConnectionProviderPlugin); }
        }
    }
}
