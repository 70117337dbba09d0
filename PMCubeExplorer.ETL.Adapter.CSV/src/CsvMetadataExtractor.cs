/*
 * Fills a new MetadataContainer from a CSV schema, then gives the fact, case and event tables
 * their default names and ids and registers each event dimension's leaf level on the event table.
 */
using System.Collections.Generic;
using PMCubeExplorer.Metadata;

namespace PMCubeExplorer.ETL.Adapter.CSV
{
    /// <summary>
    /// Builds cube metadata from the columns of a CSV file: the cells are text, so every column
    /// but the case id becomes an event dimension of strings.
    /// </summary>
    public class CsvMetadataExtractor : AbstractMetadataExtractor
    {
        public override MetadataContainer ExtractMetadata(IDataSourceSchema schema, IDataSourceAttribute caseId)
        {
            MetadataContainer result = new MetadataContainer();
            // The cast throws InvalidCastException if the schema is not a CsvSchema.
            foreach (var column in (CsvSchema)schema)
            {
                if (column != caseId)
                {
                    // Every dimension gets the type name of string, "System.String", whatever the
                    // cells hold.
                    result.Cube.EventDimensions.Add(AttributeToDimension(column.Name, "e_", typeof(string).ToString()));
                }
            }

            result.Cube.FactTable.Name = DEFAULT_TABLE_NAME_FACT;
            result.Cube.FactTable.Id = DEFAULT_COLUMN_NAME_FACT_ID;
            result.Cube.CaseTable.Name = DEFAULT_TABLE_NAME_CASE;
            result.Cube.CaseTable.Id = DEFAULT_COLUMN_NAME_CASE_ID;
            // The case table points at the fact id, and the event table at the case id.
            result.Cube.CaseTable.FactId = DEFAULT_COLUMN_NAME_FACT_ID;
            result.Cube.EventTable.Name = DEFAULT_TABLE_NAME_EVENT;
            result.Cube.EventTable.Id = DEFAULT_COLUMN_NAME_EVENT_ID;
            result.Cube.EventTable.CaseId = DEFAULT_COLUMN_NAME_CASE_ID;

            // This runs only after the first loop has added all dimensions, so each one is keyed
            // here by its leaf level's table name.
            foreach (Dimension dim in result.Cube.EventDimensions)
            {
                DimensionLevel leaf = dim.Root.GetLeafLevel();
                result.Cube.EventTable.DimensionAttributes.Add(new KeyValuePair<string, DimensionLevel>(leaf.TableInfo.Name, leaf));
            }
            return result;
        }
    }
}
