/*
 * Builds SQL text that moves staged rows into the cube's dimension, fact, case and event tables;
 * the scripts are returned, not run. The scripts depend on one another in order: the fact insert
 * inner-joins dimension leaf tables on their values, the case insert joins the fact table on the
 * dimension level ids, and the event insert keeps only case ids already in the case table. So
 * dimensions, facts, cases and events must be run in that order. Every cast type name and table
 * alias comes from the shared Formatter, which ties the SQL to its dialect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PMCubeExplorer.Database;

namespace PMCubeExplorer.ETL
{
    public class TransformationScriptGenerator
    {
        /// <summary>
        /// Supplies the type names for every CAST, the numeric type for case ids and the alias
        /// format for fact joins.
        /// </summary>
        private DatabaseFormatter Formatter { get; set; }

        public TransformationScriptGenerator(DatabaseFormatter formatter)
        {
            Formatter = formatter;
        }


        /// <summary>
        /// Yields one script per selected column mapped to a Dimension; two columns mapped to one
        /// dimension give two scripts, and the list is empty when no column qualifies.
        /// </summary>
        public List<string> GenerateSqlFillDimensions(StagingAreaToMetadataMapping mapping)
        {
            List<string> sqlScripts = new List<string>();

            foreach (var saTable in mapping.Tables)
            {
                foreach (var mappedItem in saTable.ColumnMappings)
                {
                    if (mappedItem.IsSelected &&
                        mappedItem.TargetMetadataAttribute != null &&
                        mappedItem.TargetMetadataAttribute.Attribute is Metadata.Dimension)
                    {
                        sqlScripts.Add(GenerateSqlFillDimension(mappedItem.TargetMetadataAttribute.Attribute as Metadata.Dimension, mappedItem.StagingAreaColumn, saTable.StagingAreaTable.Name));
                    }
                }
            }

            return sqlScripts;
        }

        private String GenerateSqlFillDimension(Metadata.Dimension dim, DatabaseAttribute saAttribute, String saTableName)
        {
            StringBuilder sb = new StringBuilder();

            // Only the dimension's leaf level table is written; parent levels are not filled here.
            Metadata.DimensionLevelTableInfo tableInfo = dim.Root.GetLeafLevel().TableInfo;
            // Example: leaf table D with columns V and Desc, staged column c in table S, and type
            // name T give INSERT INTO D (V, Desc) SELECT DISTINCT CAST(c AS T), c FROM S WHERE
            // CAST(c AS T) NOT IN (SELECT V FROM D);
            sb.AppendFormat("INSERT INTO {0} ({1}, {2})\n", tableInfo.Name, tableInfo.Value, tableInfo.Description);
            // The staged value is stored cast to the dimension's type as the level value, and
            // uncast as the description.
            String value = String.Format("CAST({0} AS {1})", saAttribute.Name, Formatter.GetDatabaseType(dim.Type));
            sb.AppendFormat("SELECT DISTINCT {0}, {1}\n", value, saAttribute.Name);
            sb.AppendFormat("FROM {0}\n", saTableName);
            // Excluding values already in the leaf table means a rerun adds only values it has not
            // seen before.
            sb.AppendFormat("WHERE {0} NOT IN (\n", value);
            sb.AppendFormat("SELECT {0} FROM {1});", tableInfo.Value, tableInfo.Name);

            return sb.ToString();
        }


        /// <summary>
        /// We hope that this is called AFTER calling GenerateSqlFillDimensions
        /// which guarantees the existence of dimensions
        /// </summary>
        public List<string> GenerateSqlUpdateFactTable(StagingAreaToMetadataMapping mapping)
        {
            List<string> sqlScripts = new List<string>();

            var caseTables = ETLUtil.GetSelectedTableItemsForCases(mapping);

            // One fact script per table returned by GetSelectedTableItemsForCases, in that order;
            // none yields an empty list.
            foreach (var caseTable in caseTables)
            {
                sqlScripts.Add(GenerateSqlUpdateFactTable(caseTable, mapping.Metadata));
            }

            return sqlScripts;
        }

        private String GenerateSqlUpdateFactTable(StagingAreaToMetadataMappingTableItem saTable, Metadata.MetadataContainer metadata)
        {
            StringBuilder sb = new StringBuilder();
            var mappedColumns = ETLUtil.GetCaseDimensionMappings(saTable, metadata);
            var targetDims = ETLUtil.GetTargetDimensionLevels(mappedColumns);


            // The column list and the SELECT list both walk targetDims in the same order, so the
            // nth fact column receives the nth level id. GetFactTableColumnName throws when a
            // level has no fact column.
            sb.AppendFormat("INSERT INTO {0} ({1})\n",
                            metadata.Cube.FactTable.Name,
                            String.Join(", ", targetDims.Select((item) => GetFactTableColumnName(metadata, item))));

            sb.Append("SELECT DISTINCT ");
            // Each selected id is qualified by the alias of its level's table, and only the JOINs
            // below define aliases, for leaf tables. The SELECT therefore resolves only when each
            // target level's table is one of those joined leaf tables.
            sb.Append(String.Join(", ", targetDims.Select((item) =>               
                                    String.Format("{0}.{1}",
                                                Formatter.FormatAlias(item.TableInfo.Name),
                                                item.TableInfo.Id)))).Append("\n");                             
            

            sb.AppendFormat("FROM {0}\n", saTable.StagingAreaTable.Name);
            
            String leafTable = "";
                
            foreach(StagingAreaToMetadataMappingColumnItem item in mappedColumns){

                   // Example: leaf table D with alias A and value column V gives JOIN D AS A ON
                   // A.V = CAST(S.c AS T). Being an inner join, it drops staged rows whose value
                   // is missing from D, which is why dimensions are filled first.
                   leafTable = ((Metadata.Dimension)item.TargetMetadataAttribute.Attribute).Root.GetLeafLevel().TableInfo.Name;

                   sb.AppendFormat("JOIN {0} AS {1} ON {2} = {3}\n", 
                                    leafTable, 
                                    Formatter.FormatAlias(leafTable), 
                                    String.Format("{0}.{1}",
                                                Formatter.FormatAlias(leafTable),
                                                ((Metadata.Dimension)item.TargetMetadataAttribute.Attribute).Root.GetLeafLevel().TableInfo.Value), 
                                    FormatDimensionValue(saTable, item));
            }

            // Combinations of level ids already in the fact table are skipped, so reruns add only
            // new combinations; DISTINCT collapses repeats within the staged rows.
            sb.Append("WHERE NOT EXISTS (\n");

            sb.AppendFormat("\tSELECT {0}\n", 
                            String.Join(", ", targetDims.Select((item) => String.Format("{0}.{1}", metadata.Cube.FactTable.Name, GetFactTableColumnName(metadata, item)))));
            sb.AppendFormat("\tFROM {0}\n", metadata.Cube.FactTable.Name);
            sb.AppendFormat("\tWHERE {0}\n);", String.Join(" AND ", targetDims.Select((item) => String.Format("{0}.{1} = {2}.{3}", metadata.Cube.FactTable.Name, 
                                                                                        GetFactTableColumnName(metadata, item), Formatter.FormatAlias(item.TableInfo.Name), item.TableInfo.Id))));

            return sb.ToString();
        }

        /// <summary>
        /// Staged columns are text: a staged value is compared as the type of its dimension's values.
        /// </summary>
        private String FormatDimensionValue(StagingAreaToMetadataMappingTableItem table, StagingAreaToMetadataMappingColumnItem item)
        {
            // This uses the same GetDatabaseType cast as the fill script, so the join compares
            // like with like and finds the values inserted there.
            return String.Format("CAST({0}.{1} AS {2})", table.StagingAreaTable.Name, item.StagingAreaColumn.Name, Formatter.GetDatabaseType(((Metadata.Dimension)item.TargetMetadataAttribute.Attribute).Type));
        }

        /// <summary>
        /// The staged case id, as the numeric type of the case table's id.
        /// </summary>
        private String FormatCaseId(StagingAreaToMetadataMappingTableItem table, StagingAreaToMetadataMappingColumnItem caseIdColumn)
        {
            // The same expression is used in the SELECT list and in the case id filters, so the
            // value tested is the value inserted.
            return String.Format("CAST({0}.{1} AS {2})", table.StagingAreaTable.Name, caseIdColumn.StagingAreaColumn.Name, Formatter.TypeNumeric);
        }

        private String GetFactTableColumnName(Metadata.MetadataContainer metadata, Metadata.DimensionLevel targetLevel)
        {
            // Looks for the fact column whose mapped level is == targetLevel and returns its key;
            // First throws InvalidOperationException when no entry matches.
            return metadata.Cube.FactTable.DimensionAttributes.First((item) => item.Value == targetLevel).Key;
        }

        private String GetEventTableColumnName(Metadata.MetadataContainer metadata, Metadata.DimensionLevel targetLevel)
        {
            // Same lookup against the event table's dimension columns, with the same exception
            // when nothing matches.
            return metadata.Cube.EventTable.DimensionAttributes.First((item) => item.Value == targetLevel).Key;
        }

        private String GenerateSqlUpdateCaseTable(StagingAreaToMetadataMappingTableItem table, Metadata.MetadataContainer metadata)
        {
            var simpleColumns = ETLUtil.GetSimpleCaseAttributeMappings(table, metadata);
            var dimColumns = ETLUtil.GetCaseDimensionMappings(table, metadata);
            var targetDims = ETLUtil.GetTargetDimensionLevels(dimColumns);
            var caseIdColumn = ETLUtil.GetCaseIdColumn(table);

            StringBuilder sb = new StringBuilder();

            List<String> colNames = new List<String>();
            // The column order is case id, fact id, then the mapped attributes, mirroring the
            // SELECT list built below.
            colNames.Add(metadata.Cube.CaseTable.Id);
            colNames.Add(metadata.Cube.CaseTable.FactId);                               
            // The mapped case attribute names are joined into one entry. An empty join is dropped
            // below, so a table without mapped attributes still yields a valid column list.
            colNames.Add(String.Join(", ", simpleColumns.Select(item => ((Metadata.SimpleAttribute)item.TargetMetadataAttribute.Attribute).Name)));
                
            colNames.RemoveAll((item) => item == String.Empty);

            
            sb.AppendFormat("INSERT INTO {0} ({1})\n", metadata.Cube.CaseTable.Name, String.Join(", ", colNames));

                
            List<String> columnSelect = new List<String>();
            columnSelect.Add(FormatCaseId(table, caseIdColumn));
            // The fact id comes from the fact row joined below, so each case row points at the
            // fact row matching its staged dimension values.
            columnSelect.Add(String.Format("{0}.{1}", metadata.Cube.FactTable.Name,  metadata.Cube.FactTable.Id));
            // Selected values and the column list both follow simpleColumns, so they name the
            // same attributes in the same order.
            columnSelect.Add(String.Join(", ", simpleColumns.Select((item) => String.Format("CAST({0}.{1} AS {2})", table.StagingAreaTable.Name, item.StagingAreaColumn.Name, Formatter.GetDatabaseType(((Metadata.SimpleAttribute)item.TargetMetadataAttribute.Attribute).Type)))));

            // This drops the empty attribute entry so the select list stays the same length as the
            // column list when no attributes are mapped.
            columnSelect.RemoveAll((item) => item == String.Empty);
            
            sb.AppendFormat("SELECT DISTINCT {0}\n", String.Join(", ", columnSelect));
            sb.AppendFormat("FROM {0}\n", table.StagingAreaTable.Name);
            Metadata.DimensionLevel leafLevel;

            foreach (StagingAreaToMetadataMappingColumnItem item in dimColumns)
            {
                
                   // Leaf tables are joined by their plain names without aliases, and the fact
                   // join below refers to them the same way.
                   leafLevel = ((Metadata.Dimension) item.TargetMetadataAttribute.Attribute).Root.GetLeafLevel();

                   sb.AppendFormat("JOIN {0} ON {1} = {2}\n",
                                    leafLevel.TableInfo.Name,
                                    String.Format("{0}.{1}", leafLevel.TableInfo.Name, leafLevel.TableInfo.Value),
                                    FormatDimensionValue(table, item));
            }

            // Each target level id must equal its fact column, which requires the fact script to
            // have run. Staged rows with no matching fact row produce no case row.
            sb.AppendFormat("JOIN {0} ON {1}\n",
                            metadata.Cube.FactTable.Name,
                            String.Join("\nAND ", targetDims.Select((item) => String.Format("{0}.{1} = {2}.{3}", metadata.Cube.FactTable.Name,
                                                                                                        GetFactTableColumnName(metadata, item), item.TableInfo.Name, item.TableInfo.Id))));

            // Case ids already in the case table are skipped; DISTINCT collapses the repeated
            // staged rows of one case into one.
            sb.AppendFormat("WHERE {0} NOT IN (\n", FormatCaseId(table, caseIdColumn));
            sb.AppendFormat("\tSELECT {0} FROM {1}\n);",metadata.Cube.CaseTable.Id, 
                                                       metadata.Cube.CaseTable.Name);
            
            

            return sb.ToString();
        }

        
        public String GenerateSqlUpdateCaseTable(StagingAreaToMetadataMapping mapping)
        {
            // Picks the first staged table with a selected column mapped to the case id target, a
            // case dimension or a case table attribute. When no table qualifies, the private
            // overload receives null.
            StagingAreaToMetadataMappingTableItem table =
                mapping.Tables.FirstOrDefault(item =>
                    item.ColumnMappings.Any(col => col.IsSelected &&
                                                   col.TargetMetadataAttribute != null &&
                                                   col.TargetMetadataAttribute.Attribute != null &&
                                                    ((col.TargetMetadataAttribute is CaseIdTargetItem) ||
                                                     (col.TargetMetadataAttribute.Attribute is Metadata.Dimension && mapping.Metadata.Cube.CaseDimensions.Contains(col.TargetMetadataAttribute.Attribute)) ||
                                                     (col.TargetMetadataAttribute.Attribute is Metadata.SimpleAttribute && mapping.Metadata.Cube.CaseTable.Attributes.Contains(col.TargetMetadataAttribute.Attribute) ))));
                      
            return GenerateSqlUpdateCaseTable(table, mapping.Metadata);
        }

        public String GenerateSqlUpdateEventTable(StagingAreaToMetadataMapping mapping)
        {
            // Chooses the first table the same way, using the event id target, event dimensions
            // and event table attributes.
            StagingAreaToMetadataMappingTableItem table =
                mapping.Tables.FirstOrDefault(item =>
                    item.ColumnMappings.Any(col => col.IsSelected &&
                                                   col.TargetMetadataAttribute != null &&
                                                   col.TargetMetadataAttribute.Attribute != null &&
                                                    ((col.TargetMetadataAttribute is EventIdTargetItem) ||
                                                     (col.TargetMetadataAttribute.Attribute is Metadata.Dimension && mapping.Metadata.Cube.EventDimensions.Contains(col.TargetMetadataAttribute.Attribute)) ||
                                                      (col.TargetMetadataAttribute.Attribute is Metadata.SimpleAttribute && mapping.Metadata.Cube.EventTable.Attributes.Contains(col.TargetMetadataAttribute.Attribute)))));

            return GenerateSqlUpdateEventTable(table, mapping.Metadata);
        }

        private String GenerateSqlUpdateEventTable(StagingAreaToMetadataMappingTableItem table, Metadata.MetadataContainer metadata)
        {          
            StringBuilder sb = new StringBuilder();
            // The case id column is read from the same staged table as the event attributes.
            var simpleColumns = ETLUtil.GetSimpleEventAttributeMappings(table, metadata);
            var dimColumns = ETLUtil.GetEventDimensionMappings(table, metadata);

            var targetDims = ETLUtil.GetTargetDimensionLevels(dimColumns);
            var caseIdColumn = ETLUtil.GetCaseIdColumn(table);

            List<String> colNames = new List<String>();
            // The column order is case id, then dimension columns in targetDims order, then
            // attributes, matching the SELECT list below.
            colNames.Add(metadata.Cube.EventTable.CaseId);
            colNames.Add(String.Join(", ", targetDims.Select((item) => GetEventTableColumnName(metadata, item))));
            colNames.Add(String.Join(",", simpleColumns.Select(item => ((Metadata.SimpleAttribute)item.TargetMetadataAttribute.Attribute).Name)));
            colNames.RemoveAll((item) => item == String.Empty);

            sb.AppendFormat("INSERT INTO {0} ({1})\n", metadata.Cube.EventTable.Name, String.Join(", ", colNames));

            List<String> columnSelect = new List<String>();
            columnSelect.Add(FormatCaseId(table, caseIdColumn));
            // Level ids are qualified by plain table names, matching the unaliased leaf joins
            // below.
            columnSelect.Add(String.Join(", ", targetDims.Select((item) => String.Format("{0}.{1}", item.TableInfo.Name, item.TableInfo.Id))));
            columnSelect.Add(String.Join(", ", simpleColumns.Select((item) => String.Format("CAST({0}.{1} AS {2})", table.StagingAreaTable.Name, item.StagingAreaColumn.Name, Formatter.GetDatabaseType(((Metadata.SimpleAttribute)item.TargetMetadataAttribute.Attribute).Type)))));
            columnSelect.RemoveAll((item) => item == String.Empty);
        
            // There is no DISTINCT here: each staged row that passes the joins and the filter
            // becomes one event row.
            sb.AppendFormat("SELECT {0} \n", String.Join(", ", columnSelect));
      
            sb.AppendFormat("FROM {0}\n", table.StagingAreaTable.Name);
            Metadata.DimensionLevel leafLevel;

            foreach (StagingAreaToMetadataMappingColumnItem item in dimColumns)
            {

                leafLevel = ((Metadata.Dimension)item.TargetMetadataAttribute.Attribute).Root.GetLeafLevel();

                sb.AppendFormat("JOIN {0} ON {1} = {2}\n",
                                 leafLevel.TableInfo.Name,
                                 String.Format("{0}.{1}", leafLevel.TableInfo.Name, leafLevel.TableInfo.Value),
                                 FormatDimensionValue(table, item));
            }

            // Only events whose case id is already in the case table are kept, so the case script
            // must run first.
            sb.AppendFormat("WHERE {0} IN (SELECT {1} FROM {2});", FormatCaseId(table, caseIdColumn),
                                                       metadata.Cube.CaseTable.Id, metadata.Cube.CaseTable.Name);

            return sb.ToString();
        }

    }
}
