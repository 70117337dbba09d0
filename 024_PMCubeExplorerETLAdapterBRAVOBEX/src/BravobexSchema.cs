using System.Collections.Generic;
namespace PMCubeExplorer.ETL.Adapter.BRAVOBEX
{
    /// <summary>
    /// Implementierung des IDataSourceSchema Interfaces für BRAVOBEX.
    /// Da CSVs kein Datenbankschema haben ist diese Klasse im Prinzip nur eine Liste vom Typ 
    /// <see cref="BravobexAttribute"/>. 
    /// </summary>
    public class BravobexSchema : List<IDataSourceAttribute>, IDataSourceSchema
    {
        /// <summary>
        /// Füt dem neu erstellte <see cref="BravobexSchema"/> alle Header-Werte hinzu.
        /// Aus diesen Werten werden die <see cref="BravobexAttribute"/> erzeugt.
        /// </summary>
        /// <param name="header">Headerinformationen aus denen <see cref="BravobexAttribute"/> erstellt werden.</param>
        public BravobexSchema(IEnumerable<string> header)
        {
            // One BravobexAttribute per header value, in header order; a null header throws here.
            foreach(var col in header)
            {
                Add(new BravobexAttribute(col));
            }
        }
        /// <summary>
        /// Jedes <see cref="IDataSourceAttribute"/> der BRAVOBEX kommt als mögliche CaseID in Frage wenn der User eine Aggregation ausführt.
        /// </summary>
        /// <returns>Liste aller <see cref="IDataSourceAttribute"/> aus dem Spaltenkopf der BRAVOBEX-Datei.</returns>
        public List<IDataSourceAttribute> CaseIdCandidates()
        {
            // Returns the schema itself, not a copy, so changes to the returned list change this
            // schema.
            return this;
        }
    }
}
