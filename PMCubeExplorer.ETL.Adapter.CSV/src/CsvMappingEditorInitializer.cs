using PMCubeExplorer.Database;
using PMCubeExplorer.ETL.UI.Adapter;
using System.Collections.Generic;
using System.Linq;
namespace PMCubeExplorer.ETL.Adapter.CSV
{
    /// <summary>
    /// Initialisiert den MappingEditor für das CSV-Adapter Plugin.
    /// </summary>
    public class CsvMappingEditorInitializer : IMappingEditorInitializer
    {
        /// <summary>
        /// Initialisiert das Mapping anhand von bestimmten Datenquelleninformationen.
        /// </summary>
        /// <param name="filePath">Pfad zur CSV-Datei.</param>
        /// <param name="options">Optionen zum Einlesen der Datei.</param>
        /// <param name="formatter">Datenbank formatter der dafür sorgt das die Elemente korrekt formartiert sind.</param>
        public IDataSourceToStagingAreaMapping InitMapping(string filePath, IDataSourceOptions options, DatabaseFormatter formatter)
        {
            // The "as" cast yields null when options is not CsvOptions; CSVReader then receives
            // null options.
            var reader = new CSVReader(filePath, options as CsvOptions);

            var header = reader.ReadHeader();
            // A missing or empty header row produces no mapping; callers get null instead of an
            // empty mapping.
            if (header != null && header.Any())
            {
                return InitViewModel(header, formatter);
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// Collection of all <see cref="CsvToStagingAreaMappingItem"/> . where the name of the StagingArea is the same as the csv.
        /// </summary>
        /// <param name="columnNames">All csv names</param>
        /// <param name="formatter">Datenbank formatter der dafür sorgt das die Elemente korrekt formartiert sind.</param>
        private DataSourceToStagingAreaMapping InitViewModel(IEnumerable<string> columnNames, DatabaseFormatter formatter)
        {
            DataSourceToStagingAreaMapping mapping = new DataSourceToStagingAreaMapping();


            // Items keep header order; duplicate header names each get their own item.
            foreach (var col in columnNames)
            {
                var item = new CsvToStagingAreaMappingItem();
                item.CsvColumnName = col;
                // All columns start selected so the whole file is staged unless the user deselects
                // some.
                item.IsSelected = true;
                // Every column is typed as the database type for System.String, so no value
                // conversion is attempted at staging; the column name goes through
                // ETLUtil.ConvertToDbColumnName.
                item.DatabaseAttribute = new DatabaseAttribute(ETLUtil.ConvertToDbColumnName(col), formatter.GetDatabaseType(typeof(string).ToString()), false, false);
                mapping.Items.Add(item);
            }

            return mapping;
        }
    }
}
