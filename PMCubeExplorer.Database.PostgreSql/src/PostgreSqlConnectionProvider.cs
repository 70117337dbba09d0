/*
 * Supplies PostgreSQL access through Npgsql to the shared provider base class. The constructor
 * stores the settings and installs a PostgreSqlFormatter. CreateConnectionString turns those
 * settings into a key=value connection string. The factory methods wrap SQL text in an Npgsql
 * adapter or command that uses the base class's Connection.
 */
using System.Linq;
using System.Text;
using Npgsql;

namespace PMCubeExplorer.Database.PostgreSql
{
    /// <summary>
    /// PostgreSQLへのDB接続情報を提供するクラスです。
    /// </summary>
    public class PostgreSqlConnectionProvider : AbstractDBConnectionProvider<NpgsqlDataAdapter, NpgsqlConnection, NpgsqlCommand>
    {
        /// <summary>
        /// PostgreSQL接続情報
        /// </summary>
        PostgreSqlSettings Settings { get; set; }
        
        public override string Name
        {
            get { return "PostgreSQL"; }
        }

        /// <summary>
        /// initializer
        /// </summary>
        /// <param name="settings">接続情報</param>
        public PostgreSqlConnectionProvider(PostgreSqlSettings settings)
        {
            Settings = settings;
            // The formatter gives the shared base class PostgreSQL type names such as SERIAL,
            // INTEGER and TIMESTAMP.
            Formatter = new PostgreSqlFormatter();
        }

        /// <summary>
        /// 接続情報を元に、接続文字列を作成します。
        /// </summary>
        public override string CreateConnectionString()
        {
            // Values are appended as is, each followed by a semicolon. For example, server
            // localhost, port 5432, user pm, password x and database cube give
            // Server=localhost;Port=5432;User ID=pm;Password=x;Database=cube;
            StringBuilder builder = new StringBuilder();
            builder.Append("Server=").Append(Settings.Server).Append(";");
            builder.Append("Port=").Append(Settings.Port).Append(";");
            builder.Append("User ID=").Append(Settings.UserName).Append(";");
            builder.Append("Password=").Append(Settings.Password).Append(";");
            builder.Append("Database=").Append(Settings.DatabaseName).Append(";");
            return builder.ToString();
        }

        /// <summary>
        /// NpgsqlDataAdapterを作ります。
        /// </summary>
        /// <param name="sql">実行するSQL</param>
        /// <returns>アダプタ</returns>
        public override NpgsqlDataAdapter GetAdapter(string sql)
        {
            // The SQL is bound to the Connection held by the base class rather than to a new
            // connection.
            return new NpgsqlDataAdapter(sql, Connection);
        }

        /// <summary>
        /// データベースに接続するコネクションを返します。
        /// 遅延実行です。
        /// </summary>
        /// <param name="conString">接続文字列</param>
        /// <returns>DBに接続したコネクション</returns>
        public override NpgsqlConnection CreateConnection(string conString)
        {
            // This only constructs the connection object, and Npgsql does not connect until it is
            // opened.
            return new NpgsqlConnection(conString);
        }

        /// <summary>
        /// データベースにアクセスするコマンドオブジェクトを返します。
        /// </summary>
        public override NpgsqlCommand GetCommand(string sql)
        {
            return new NpgsqlCommand(sql, Connection);
        }


    }
}
