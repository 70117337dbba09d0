/*
 * Describes a CSV file as a list of columns, which the constructor starts as an empty list.
 */
using System.Collections.Generic;

namespace PMCubeExplorer.ETL.Adapter.CSV
{
    public class CsvSchema
    {
        public List<CsvColumn> Columns { get; set; }

        public CsvSchema()
            : base()
        {
            this.Columns = new List<CsvColumn>();
        }
    }
}
