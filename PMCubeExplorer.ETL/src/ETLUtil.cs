/*
 * Static helpers that filter a staging-area-to-metadata mapping and turn source names into
 * database column names. They pick the tables and columns whose selected columns target the cube's
 * case or event dimensions, its simple attributes, or the case id. Each filter is a deferred LINQ
 * query, so it reflects the mapping's state when it is enumerated, not when it is called.
 */
using PMCubeExplorer.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PMCubeExplorer.ETL
{
    public static class ETLUtil
    {
        public static IEnumerable<StagingAreaToMetadataMappingTableItem> GetSelectedTableItemsForEvents(StagingAreaToMetadataMapping mapping)
        {
            // A table qualifies if at least one selected column targets a Dimension listed among
            // the event dimensions or a SimpleAttribute of the event table; tables whose selected
            // columns all target something else are left out.
            return mapping.Tables.Where(delegate (StagingAreaToMetadataMappingTableItem item)
            {
                return item.ColumnMappings.Any(col => col.IsSelected &&
                    col.TargetMetadataAttribute != null &&
                    col.TargetMetadataAttribute.Attribute != null &&
                        ((col.TargetMetadataAttribute.Attribute is Dimension && mapping.Metadata.Cube.EventDimensions.Contains(col.TargetMetadataAttribute.Attribute)) ||
                         (col.TargetMetadataAttribute.Attribute is SimpleAttribute && mapping.Metadata.Cube.EventTable.Attributes.Contains(col.TargetMetadataAttribute.Attribute))
                        )
                    );
            });
        }

        public static IEnumerable<StagingAreaToMetadataMappingTableItem> GetSelectedTableItemsForCases(StagingAreaToMetadataMapping mapping)
        {
            // Same test as for events, checked against the case dimensions and the case table's
            // attributes.
            return mapping.Tables.Where(delegate (StagingAreaToMetadataMappingTableItem item)
            {
                return item.ColumnMappings.Any(col => col.IsSelected &&
                    col.TargetMetadataAttribute != null &&
                    col.TargetMetadataAttribute.Attribute != null &&
                        ((col.TargetMetadataAttribute.Attribute is Dimension && mapping.Metadata.Cube.CaseDimensions.Contains(col.TargetMetadataAttribute.Attribute)) ||
                         (col.TargetMetadataAttribute.Attribute is SimpleAttribute && mapping.Metadata.Cube.CaseTable.Attributes.Contains(col.TargetMetadataAttribute.Attribute))
                        )
                    );
            });
        }

        /// <summary>
        /// Returns the selected columns of one table that target a dimension in the cube's case
        /// dimension list.
        /// </summary>
        public static IEnumerable<StagingAreaToMetadataMappingColumnItem> GetCaseDimensionMappings(StagingAreaToMetadataMappingTableItem table, MetadataContainer metadata)
        {
            return GetDimensionMappings(table, metadata.Cube.CaseDimensions);
        }

        public static IEnumerable<StagingAreaToMetadataMappingColumnItem> GetEventDimensionMappings(StagingAreaToMetadataMappingTableItem table, MetadataContainer metadata)
        {
            return GetDimensionMappings(table, metadata.Cube.EventDimensions);
        }

        private static IEnumerable<StagingAreaToMetadataMappingColumnItem> GetDimensionMappings(StagingAreaToMetadataMappingTableItem table, IEnumerable<Dimension> dimensions)
        {
            // The is-Dimension test is false for a null Attribute, so no separate null check is
            // needed before Contains.
            return table.ColumnMappings.Where(item => item.IsSelected &&
                item.TargetMetadataAttribute != null &&
                item.TargetMetadataAttribute.Attribute is Dimension &&
                dimensions.Contains(item.TargetMetadataAttribute.Attribute));
        }

        public static IEnumerable<StagingAreaToMetadataMappingColumnItem> GetSimpleCaseAttributeMappings(StagingAreaToMetadataMappingTableItem table, MetadataContainer metadata)
        {
            return GetSimpleAttributeMappings(table, metadata.Cube.CaseTable);
        }

        public static IEnumerable<StagingAreaToMetadataMappingColumnItem> GetSimpleEventAttributeMappings(StagingAreaToMetadataMappingTableItem table, MetadataContainer metadata)
        {
            return GetSimpleAttributeMappings(table, metadata.Cube.EventTable);
        }

        private static IEnumerable<StagingAreaToMetadataMappingColumnItem> GetSimpleAttributeMappings(StagingAreaToMetadataMappingTableItem table, AttributedTableInfo tableInfo)
        {
            return table.ColumnMappings.Where(item => item.IsSelected &&
                item.TargetMetadataAttribute != null &&
                item.TargetMetadataAttribute.Attribute != null &&
                item.TargetMetadataAttribute.Attribute is SimpleAttribute &&
                tableInfo.Attributes.Contains(item.TargetMetadataAttribute.Attribute));
        }

        /// <summary>
        /// Null when no selected column maps to a CaseIdTargetItem.
        /// </summary>
        public static StagingAreaToMetadataMappingColumnItem GetCaseIdColumn(StagingAreaToMetadataMappingTableItem table)
        {
            // Only the first selected match in column order is returned; any further case id
            // columns are ignored.
            return table.ColumnMappings.FirstOrDefault(item => item.IsSelected &&
                item.TargetMetadataAttribute != null &&
                item.TargetMetadataAttribute is CaseIdTargetItem);
        }


        public static IEnumerable<DimensionLevel> GetTargetDimensionLevels(IEnumerable<StagingAreaToMetadataMappingColumnItem> dimensionMappings)
        {
            // Precondition: every item must target a Dimension, as the results of
            // GetCaseDimensionMappings and GetEventDimensionMappings do; any other target throws
            // InvalidCastException when the sequence is enumerated.
            return dimensionMappings.Select(item => ((Dimension)item.TargetMetadataAttribute.Attribute).Root.GetLeafLevel());
        }

        /// <summary>
        /// Letters and digits are kept, underscores and whitespace become underscores, every other
        /// character is dropped, and letter case is unchanged. Example: "Order Date-2" gives
        /// "Order_Date2", and "a  b" gives "a__b" because each space maps separately.
        /// </summary>
        public static String ConvertToDbColumnName(String csvName)
        {
            // Null and empty input both yield an empty string.
            if (String.IsNullOrEmpty(csvName))
                return String.Empty;

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < csvName.Length; i++)
            {
                var c = csvName[i];
                if (Char.IsLetterOrDigit(c))
                    sb.Append(c);
                else if (c == '_' || Char.IsWhiteSpace(c))
                    sb.Append("_");
            }

            return sb.ToString();
        }
    }
}
