/*
 * Holds one foreign-key link: a local column plus the table and column it references.
 * SchemaGenerator renders it as a FOREIGN KEY ... REFERENCES clause.
 */
namespace PMCubeExplorer.ETL
{
    public class ForeignKey
    {
        public string ColumnName { get; set; }
        public string TargetTableName { get; set; }
        public string TargetColumnName { get; set; }

        public ForeignKey(string columnName, string targetTableName, string targetColumnName)
        {
            this.ColumnName = columnName;
            this.TargetTableName = targetTableName;
            this.TargetColumnName = targetColumnName;
        }
    }
}
