/*
 * Base for metadata extractors. Subclasses implement ExtractMetadata and can call
 * AttributeToDimension to turn one source attribute into a single-level dimension. That
 * dimension's table and column names follow the shared defaults below, and SchemaGenerator later
 * turns those names into CREATE TABLE statements.
 */
using System;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.Database;
using PMCubeExplorer.Metadata;

namespace PMCubeExplorer.ETL.Adapter
{
    public abstract class AbstractMetadataExtractor : IMetadataExtractor
    {
        /// <summary>
        /// Column names given to every generated dimension level table; the fact, case and event
        /// names below are defaults for the cube's main tables.
        /// </summary>
        protected static string DEFAULT_COLUMN_NAME_VALUE = "value";
        protected static string DEFAULT_COLUMN_NAME_ID = "id";
        protected static string DEFAULT_COLUMN_NAME_DESCRIPTION = "description";
        protected static string DEFAULT_COLUMN_NAME_FACT_ID = "fact_id";
        protected static string DEFAULT_COLUMN_NAME_CASE_ID = "case_id";
        protected static string DEFAULT_COLUMN_NAME_EVENT_ID = "event_id";

        protected static string DEFAULT_TABLE_NAME_FACT = "fact_table";
        protected static string DEFAULT_TABLE_NAME_CASE = "case_table";
        protected static string DEFAULT_TABLE_NAME_EVENT = "event_table";

        public abstract MetadataContainer ExtractMetadata(IDataSourceSchema schema, IDataSourceAttribute caseId);

        protected Dimension AttributeToDimension(string attributeName, string prefix, string attributeType)
        {
            Dimension dimension = new Dimension
            {
                Name = attributeName,
                Type = attributeType
            };

            var level = new DimensionLevel(dimension)
            {
                Name = attributeName
            };

            // The level hangs directly under the root, so SchemaGenerator treats it as a top level
            // with no parent and gives its table no parent key column.
            dimension.Root.AddChild(level);

            //Default DimensionLevelInfo
            level.TableInfo.Description = DEFAULT_COLUMN_NAME_DESCRIPTION;
            level.TableInfo.Id = DEFAULT_COLUMN_NAME_ID;
            level.TableInfo.Name = DeriveDimensionTableName(level,prefix);
            level.TableInfo.Value = DEFAULT_COLUMN_NAME_VALUE;

            return dimension;
        }

        /// <summary>
        /// Example: level name "Cost Center" with prefix "case_" gives "dim_case_Cost_Center"; an
        /// empty prefix gives "dim_Cost_Center".
        /// </summary>
        private String DeriveDimensionTableName(DimensionLevel level,string prefix)
        {
            return string.Format("dim_{0}{1}",prefix,ETLUtil.ConvertToDbColumnName(level.Name));
        }
    }
}
