using System;
using System.Data;
using System.IO;
using System.Linq;
using PMCubeExplorer.ETL.UI.Adapter;

namespace PMCubeExplorer.ETL.Adapter.CSV
{
    /// <summary>
    /// Reads a CSV file: one row per line, the cells split at the options' delimiter.
    /// </summary>
    public class CSVReader : AbstractDataSourceReader
    {
        private static readonly char[] DELIMITERS = { ';', ',', '\t' };

        private readonly string _FilePath;
        private readonly CsvOptions _Options;
        private StreamReader _Lines;

        /// <summary>
        /// Without options the file has a header line and semicolons.
        /// </summary>
        public CSVReader(string filePath, CsvOptions options)
        {
            _FilePath = filePath;
            _Options = options ?? new CsvOptions();
        }

        /// <summary>
        /// The column names: the cells of the first line, or Column1, Column2, ... when the file
        /// has no header; null for an empty file.
        /// </summary>
        public string[] ReadHeader()
        {
            string line = File.ReadLines(_FilePath).FirstOrDefault();
            if (string.IsNullOrEmpty(line))
            {
                return null;
            }
            string[] cells = Split(line);
            return _Options.HasHeader ? cells : cells.Select((cell, i) => "Column" + (i + 1)).ToArray();
        }

        /// <summary>
        /// Up to chunkSize lines; a selected column gets the cell under its header (an unselected
        /// one has no column). Empty lines are skipped.
        /// </summary>
        public override DataTable Read(int chunkSize, IDataSourceToStagingAreaMapping mapping)
        {
            DataTable result = InitDataTable(mapping);
            string[] header = ReadHeader();
            var columns = ((DataSourceToStagingAreaMapping)mapping).Items.Where(item => item.IsSelected)
                .Select(item => new { item.DatabaseAttribute.Name, Index = Array.IndexOf(header, item.DataSourceItemName) }).ToList();
            if (_Lines == null)
            {
                _Lines = new StreamReader(_FilePath);
                if (_Options.HasHeader)
                {
                    _Lines.ReadLine();
                }
            }
            while (result.Rows.Count < chunkSize)
            {
                string line = _Lines.ReadLine();
                if (line == null)
                {
                    IsDone = true;
                    _Lines.Dispose();
                    break;
                }
                if (line.Length > 0)
                {
                    string[] cells = Split(line);
                    DataRow row = result.NewRow();
                    columns.ForEach(column => row[column.Name] = cells[column.Index]);
                    result.Rows.Add(row);
                }
            }
            return result;
        }

        public override IDataSourceSchema ReadSchema()
        {
            return new CsvSchema(ReadHeader());
        }

        private string[] Split(string line)
        {
            return line.Split(DELIMITERS[(int)_Options.Delimiter]);
        }
    }
}
