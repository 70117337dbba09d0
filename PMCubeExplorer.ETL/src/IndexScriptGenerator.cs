/*
 * Builds one CREATE INDEX statement for each dimension key column of the fact and event tables and
 * for each simple attribute column of the case and event tables, in that table order; id, fact id
 * and case id columns get no index here.
 */
using PMCubeExplorer.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PMCubeExplorer.ETL
{
    public class IndexScriptGenerator
    {
        public List<String> CreateSql(MetadataContainer metadata)
        {
            List<String> statements = new List<string>();

            statements.AddRange(metadata.Cube.FactTable.DimensionAttributes.Select(kvp => CreateSql(metadata.Cube.FactTable.Name, kvp.Key)));
            statements.AddRange(metadata.Cube.CaseTable.Attributes.Select(attr => CreateSql(metadata.Cube.CaseTable.Name, attr.Name)));
            statements.AddRange(metadata.Cube.EventTable.DimensionAttributes.Select(kvp => CreateSql(metadata.Cube.EventTable.Name, kvp.Key)));
            statements.AddRange(metadata.Cube.EventTable.Attributes.Select(attr => CreateSql(metadata.Cube.EventTable.Name, attr.Name)));

            return statements;
        }

        /// <summary>
        /// Example: table "event_table" and column "dim_x" give "CREATE INDEX
        /// event_table_dim_x_INDEX ON event_table (dim_x);". Names are inserted as given, without
        /// quoting.
        /// </summary>
        private String CreateSql(String tableName, String columnName)
        {
            //we never want unique indices
            return String.Format("CREATE INDEX {0}_{1}_INDEX ON {0} ({1});", tableName, columnName);
        }
    }
}
