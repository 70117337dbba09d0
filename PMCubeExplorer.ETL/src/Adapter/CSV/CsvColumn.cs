/*
 * Holds one CSV column's name, its distinct string values and their value type; a new column
 * starts unnamed, empty and typed as String.
 */
using System;
using System.Collections.Generic;

namespace PMCubeExplorer.ETL.Adapter.CSV
{
    public class CsvColumn
    {
        public String Name { get; set; }
        public HashSet<String> Values { get; set; }
        public Type ValueType { get; set; }
        public CsvColumn()
            : base()
        {
            Values = new HashSet<String>();
            ValueType = typeof(String);
            Name = String.Empty;
        }
    }
}
