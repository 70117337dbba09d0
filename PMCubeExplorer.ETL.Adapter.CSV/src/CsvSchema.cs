using System.Collections.Generic;
namespace PMCubeExplorer.ETL.Adapter.CSV
{
    /// <summary>
    /// Implementierung des IDataSourceSchema Interfaces für CSV.
    /// Da CSVs kein Datenbankschema haben ist diese Klasse im Prinzip nur eine Liste vom Typ 
    /// <see cref="CsvAttribute"/>. 
    /// </summary>
    public class CsvSchema : List<IDataSourceAttribute>, IDataSourceSchema
    {
        /// <summary>
        /// Füt dem neu erstellte <see cref="CsvSchema"/> alle Header-Werte hinzu.
        /// Aus diesen Werten werden die <see cref="CsvAttribute"/> erzeugt.
        /// </summary>
        /// <param name="header">Headerinformationen aus denen <see cref="CsvAttribute"/> erstellt werden.</param>
        public CsvSchema(IEnumerable<string> header)
        {
            // One CsvAttribute per header value, in header order; a null header throws here.
            foreach(var col in header)
            {
                Add(new CsvAttribute(col));
            }
        }
        /// <summary>
        /// Jedes <see cref="IDataSourceAttribute"/> der CSV kommt als mögliche CaseID in Frage wenn der User eine Aggregation ausführt.
        /// </summary>
        /// <returns>Liste aller <see cref="IDataSourceAttribute"/> aus dem Spaltenkopf der CSV-Datei.</returns>
        public List<IDataSourceAttribute> CaseIdCandidates()
        {
            // Returns the schema itself, not a copy, so changes to the returned list change this
            // schema.
            return this;
        }
    }
}
