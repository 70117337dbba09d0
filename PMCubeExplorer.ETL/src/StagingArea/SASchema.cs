using System.Collections.Generic;

namespace PMCubeExplorer.ETL.StagingArea
{
    /// <summary>
    /// The tables of the staging area.
    /// </summary>
    public class SASchema : List<SATable>
    {
    }

    /// <summary>
    /// A staging table: its name and its columns.
    /// </summary>
    public class SATable : List<DatabaseAttribute>
    {
        public string Name { get; set; }
    }
}
