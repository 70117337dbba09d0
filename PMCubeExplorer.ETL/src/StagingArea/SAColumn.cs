/*
 * Data holder pairing a column name with its type name, both settable strings, flagged obsolete.
 */
using System;

namespace PMCubeExplorer.ETL.StagingArea
{
    [Obsolete]
    public class SAColumn
    {
        public string Name
        {
            get; set;
        }

        public string Type
        {
            get; set;
        }
    }
}
