/*
 * Turns cube metadata into an ordered list of CREATE TABLE statements, using the DatabaseFormatter
 * for type names and for the dialect's auto-increment syntax. Dimension level tables come first,
 * parents before children. The fact table follows, then the case table that references it, then
 * the event table that references the case table and the dimension tables, so every foreign key
 * points at a table created earlier. A separate entry point emits staging-area tables with no
 * foreign keys.
 */
using PMCubeExplorer.Database;
using PMCubeExplorer.ETL.StagingArea;
using PMCubeExplorer.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PMCubeExplorer.ETL
{
    public class SchemaGenerator
    {
        /// <summary>
        /// Set once in the constructor and consulted for every column type and auto-id decision.
        /// </summary>
        private DatabaseFormatter Formatter;

        public SchemaGenerator(DatabaseFormatter formatter)
        {
            this.Formatter = formatter;
        }

        public List<string> GenerateSqlMel(MetadataContainer metatdata)
        {
            List<string> statements = new List<string>();

            // Shared across all case and event dimensions, so a child level already emitted in
            // this call is not emitted again.
            HashSet<DimensionLevel> visitedLevels = new HashSet<DimensionLevel>();

            foreach (var dim in metatdata.Cube.CaseDimensions)
            {
                foreach (var level in dim.Root.Children)
                {
                    // Top-level levels are passed a null parent, so their tables get no parent key
                    // column.
                    HandleDimension(statements, visitedLevels, level, null);
                }
            }

            foreach (var dim in metatdata.Cube.EventDimensions)
            {
                foreach (var level in dim.Root.Children)
                {
                    HandleDimension(statements, visitedLevels, level, null);
                }
            }

            HandleFactTable(statements, metatdata.Cube.FactTable);

            HandleCaseTable(statements, metatdata.Cube.CaseTable, metatdata.Cube.FactTable);

            // The event table comes after the case table because its case id column references the
            // case table's id.
            HandleEventTable(statements, metatdata.Cube.EventTable, metatdata.Cube.CaseTable);

            return statements;
        }

        private void HandleEventTable(List<string> statements, EventTableInfo eventTableInfo, CaseTableInfo caseTableInfo)
        {
            List<DatabaseAttribute> attributes = new List<DatabaseAttribute>();
            List<ForeignKey> fks = new List<ForeignKey>();

            // The id column goes first as the numeric primary key; the case id column is numeric
            // and references the case table's id.
            attributes.Add(new DatabaseAttribute(eventTableInfo.Id, Formatter.TypeNumeric, true, true));
            attributes.Add(new DatabaseAttribute(eventTableInfo.CaseId, Formatter.TypeNumeric, false, false));
            fks.Add(new ForeignKey(eventTableInfo.CaseId, caseTableInfo.Name,caseTableInfo.Id));

            foreach (var attr in eventTableInfo.Attributes)
            {
                attributes.Add(new DatabaseAttribute(attr.Name, Formatter.GetDatabaseType(attr.Type), false, false));
            }
            // Each dimension attribute's key is the column name, and the table name and id column
            // of its level are the reference target.
            foreach (var attr in eventTableInfo.DimensionAttributes)
            {
                attributes.Add(new DatabaseAttribute(attr.Key, Formatter.TypeNumeric, false, false));
                fks.Add(new ForeignKey(attr.Key, attr.Value.TableInfo.Name, attr.Value.TableInfo.Id));
            }

            statements.Add(GenerateCreateTableStatement(eventTableInfo.Name, attributes, fks));
        }

        private void HandleFactTable(List<string> statements, FactTableInfo factTableInfo)
        {
            List<DatabaseAttribute> attributes = new List<DatabaseAttribute>();
            List<ForeignKey> fks = new List<ForeignKey>();

            attributes.Add(new DatabaseAttribute(factTableInfo.Id, Formatter.TypeNumeric, true, true));

            foreach (var dimAttr in factTableInfo.DimensionAttributes)
            {
                attributes.Add(new DatabaseAttribute(dimAttr.Key, Formatter.TypeNumeric, false, false));
                fks.Add(new ForeignKey(dimAttr.Key, dimAttr.Value.TableInfo.Name, dimAttr.Value.TableInfo.Id));
            }

            statements.Add(GenerateCreateTableStatement(factTableInfo.Name, attributes, fks));

        }

        private void HandleCaseTable(List<string> statements, CaseTableInfo caseTableInfo, FactTableInfo factTableInfo)
        {
            List<DatabaseAttribute> attributes = new List<DatabaseAttribute>();
            List<ForeignKey> fks = new List<ForeignKey>();

            attributes.Add(new DatabaseAttribute(caseTableInfo.Id, Formatter.TypeNumeric, true, false));
            attributes.Add(new DatabaseAttribute(caseTableInfo.FactId, Formatter.TypeNumeric, false, false));

            // Each case row carries a numeric fact id that references the fact table's id; case
            // tables get only simple attribute columns besides these two, with no dimension key
            // columns.
            fks.Add(new ForeignKey(caseTableInfo.FactId, factTableInfo.Name,factTableInfo.Id));

            foreach (var attr in caseTableInfo.Attributes)
            {
                attributes.Add(new DatabaseAttribute(attr.Name, Formatter.GetDatabaseType(attr.Type), false, false));
            }

            statements.Add(GenerateCreateTableStatement(caseTableInfo.Name, attributes, fks));
        }

        /// <summary>
        /// Emits the table for one level, then recurses depth-first into its children, passing
        /// itself as parent. Each child table therefore gets a numeric ForeignKeyToParentTable
        /// column that references this level's id. The value column's type comes from the owning
        /// dimension's type, and the description column is always varchar.
        /// </summary>
        private void HandleDimension(List<string> statements, HashSet<DimensionLevel> visitedLevels, DimensionLevel currentLevel, DimensionLevel parent)
        {
            List<DatabaseAttribute> attributes = new List<DatabaseAttribute>();
            List<ForeignKey> fks = new List<ForeignKey>();

            attributes.Add(new DatabaseAttribute(currentLevel.TableInfo.Id, Formatter.TypeNumeric, true, true));
            attributes.Add(new DatabaseAttribute(currentLevel.TableInfo.Value, Formatter.GetDatabaseType(currentLevel.Dimension.Type), false, false));
            attributes.Add(new DatabaseAttribute(currentLevel.TableInfo.Description, Formatter.TypeVarchar, false, false));

            if (parent != null)
            {
                attributes.Add(new DatabaseAttribute(currentLevel.TableInfo.ForeignKeyToParentTable, Formatter.TypeNumeric, false, false));
                fks.Add(new ForeignKey(currentLevel.TableInfo.ForeignKeyToParentTable, parent.TableInfo.Name, parent.TableInfo.Id));
            }

            statements.Add(GenerateCreateTableStatement(currentLevel.TableInfo.Name, attributes, fks));
            // The level is marked before recursing, so a child that leads back to it is skipped.
            visitedLevels.Add(currentLevel);

            foreach (var child in currentLevel.Children)
            {
                if (!visitedLevels.Contains(child))
                {
                    HandleDimension(statements, visitedLevels, child, currentLevel);
                }
            }
        }

        /// <summary>
        /// Columns are written one per line: the name, then the auto-id type or the declared type,
        /// then NOT NULL PRIMARY KEY for primary keys, then the auto-id constraint if the dialect
        /// uses one. Foreign-key clauses follow the columns, and trigger code for auto-id columns
        /// comes after the closing parenthesis.
        /// </summary>
        private string GenerateCreateTableStatement(string tableName, List<DatabaseAttribute> attributes, List<ForeignKey> fks)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("CREATE TABLE ").Append(tableName).Append(" (\n");

            for (int i = 0; i < attributes.Count; i++)
            {
                sb.Append(attributes[i].Name).Append(" ");

                if (attributes[i].IsAutoId && Formatter.IsAutoIdImplementedAsType)
                {
                    sb.Append(Formatter.AutoIdSqlCodeType());
                }
                else
                {
                    sb.Append(attributes[i].Type);
                }

                if (attributes[i].IsPrimaryKey)
                {
                    sb.Append(" NOT NULL PRIMARY KEY");
                }

                if (attributes[i].IsAutoId && Formatter.IsAutoIdImplementedAsConstraint)
                {
                    sb.Append(" ").Append(Formatter.AutoIdSqlCodeConstraint());
                }

                // Comma trace: with two columns and one foreign key, both columns get a comma
                // because a key clause still follows, and the key gets none; with no keys, the
                // last column gets none.
                if (i < attributes.Count - 1 || fks.Count > 0)
                {
                    sb.Append(",");
                }

                sb.Append("\n");
            }

            for (int i = 0; i < fks.Count; i++)
            {
                sb.Append("FOREIGN KEY (").Append(fks[i].ColumnName).Append(")")
                .Append(" REFERENCES ").Append(fks[i].TargetTableName).Append("(").Append(fks[i].TargetColumnName).Append(")");

                if (i < fks.Count - 1)
                {
                    sb.Append(",");
                }

                sb.Append("\n");
            }

            sb.Append(");\n");

            foreach (var attr in attributes)
            {
                // Dialects that implement auto ids by trigger get one trigger per auto-id column,
                // appended as separate SQL after the table.
                if (attr.IsAutoId && Formatter.IsAutoIdImplementedAsTrigger)
                {
                    sb.Append("\n").Append(Formatter.AutoIdSqlCodeTrigger(tableName)).Append("\n");
                }
            }
            

            return sb.ToString();
        }

        /// <summary>
        /// Each staging table is passed as its own column list; the shared fks list is never
        /// filled, so no staging table gets a foreign key.
        /// </summary>
        public List<string> GenerateSqlStatgingArea(SASchema schema)
        {
            List<string> statements = new List<string>();
            List<ForeignKey> fks = new List<ForeignKey>();

            foreach (var table in schema)
            {
                statements.Add(GenerateCreateTableStatement(table.Name, table, fks));
            }

            return statements;
        }
    }
}
