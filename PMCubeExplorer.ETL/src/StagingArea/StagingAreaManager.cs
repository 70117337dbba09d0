using PMCubeExplorer.Database;
using PMCubeExplorer.Metadata;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace PMCubeExplorer.ETL.StagingArea
{
    /// <summary>
    /// Classe per la gestione dell'area di stage
    /// </summary>
    public class StagingAreaManager
    {
        // istanza dell'oggetto StagingAreaManager
        private static StagingAreaManager _Instance = new StagingAreaManager();

        // costruttore
        private StagingAreaManager()
        {
        }

        /// <summary>
        /// Metodo per leggere lo schema di dell'area stage.
        /// In particolare la struttura di tutte le tabelle contenute in essa.
        /// </summary>
        public SASchema ReadStagingAreaSchema(IDBConnectionProvider connection)
        {
            SASchema result = new SASchema();

            try
            {
                // Ottengo le informazioni per la connessione al database
                connection.Connect();

                DataTable tables = connection.GetTableNames();
                SATable interr;
                List<string> tablesColumn;
                //esco quando ho finito le tabelle
                foreach (DataRow table in tables.Rows)
                {
                    interr = new SATable();
                    // Column index 2 of each row returned by GetTableNames is taken as the table
                    // name; a different column layout would yield wrong names.
                    interr.Name = table[2].ToString();
                    // The table is added before its columns are read, so an exception here leaves
                    // no partial result returned.
                    result.Add(interr);

                    //Ottengo la lista di colonne
                    tablesColumn = connection.GetColumnNames(interr.Name);
                    foreach (string colName in tablesColumn)
                    {
                        // Every column is recorded as text, whatever its real type in the staging
                        // table, so later steps should not rely on source types here.
                        interr.Add(new DatabaseAttribute(colName, connection.Formatter.GetDatabaseType(typeof(string).ToString()), false, false));
                    }

                }
            }
            finally
            {
                // Runs even when a read throws, so the connection is always released before an
                // exception leaves the method.
                connection.Disconnect();
            }
            return result;
        }

        public static StagingAreaManager Instance
        {
            get 
            {
                return _Instance;
            }
        }

        

    }


}
