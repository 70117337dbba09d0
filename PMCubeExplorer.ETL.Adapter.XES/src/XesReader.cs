using FileEventLogImporter;
using log4net;
using PMCubeExplorer.ETL.UI.Adapter;
using ProMiNET.Importer;
using System;
using System.Data;
using System.IO;
using System.Linq;
using XesNet.Model;

namespace PMCubeExplorer.ETL.Adapter.XES
{
    /// <summary>
    /// Reads and extracts data from an XES-File.
    /// </summary>
    public class XesReader : AbstractDataSourceReader
    {
        #region Fields

        /// <summary>
        /// The logger.
        /// </summary>
        private static readonly ILog _Logger = LogManager.GetLogger(typeof(XesReader));

        #endregion

        #region Properties

        /// <summary>
        /// The extracted log from the XES-File.
        /// </summary>
        internal IXLog Log { get; private set; }

        /// <summary>
        /// The index of the current trace in the log.
        /// </summary>
        private int TraceIndex { get; set; }

        /// <summary>
        /// The index of the current event in the current trace.
        /// </summary>
        private int EventIndex { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// The default constructor, which reads the XES-File and extracts the data.
        /// </summary>
        /// <param name="filePath">The XES-File.</param>
        public XesReader(String filePath)
        {
            // The whole log is loaded into memory up front. Read then only walks it, resuming from
            // TraceIndex and EventIndex.
            FileInfo file = new FileInfo(filePath);
            Log = FileImporterFactory.Instance.LogImporter.Import(file.DirectoryName, file.Name, null);
            IsDone = false;
            TraceIndex = 0;
            EventIndex = 0;
        }

        #endregion


        /// <summary>
        /// Returns at most chunkSize event rows, one row per event with its trace's case attributes
        /// copied in. IsDone is set only once a call reaches the end of the log, so that final call
        /// may return an empty table.
        /// </summary>
        public override DataTable Read(int chunkSize, IDataSourceToStagingAreaMapping mapping)
        {
            DataTable result = InitDataTable(mapping as DataSourceToStagingAreaMapping);

            int counter = 0;
            for (int i = TraceIndex; i < Log.Count; i++)
            {
                for (int j = EventIndex; j < Log[i].Count; j++)
                {
                    result.Rows.Add(GetRow(result, Log[i], Log[i][j], mapping as DataSourceToStagingAreaMapping));
                    counter++;
                    // A chunkSize of zero or less still yields one row, because the check comes
                    // after the add.
                    if (counter >= chunkSize)
                    {
                        // After the last event of a trace, resume at the next trace so the same
                        // trace is not re-entered with index 0.
                        if (j == Log[i].Count - 1)
                        {
                            EventIndex = 0;
                            TraceIndex = i + 1;
                        }
                        else
                        {
                            TraceIndex = i;
                            EventIndex = j + 1;
                        }
                        return result;
                    }
                    
                }
                // After the first, partially read trace, later traces start from their first
                // event.
                EventIndex = 0;
            }
            IsDone = true;
            return result;
        }

        /// <summary>
        /// Unselected items have no column, and items at Log level leave theirs unset. The stored value is
        /// the attribute object taken by key from the trace or event.
        /// </summary>
        private DataRow GetRow(DataTable data, IXTrace currentTrace, IXEvent currentEvent, DataSourceToStagingAreaMapping mapping)
        {
            DataRow row = data.NewRow();

            foreach (XesToStagingAreaMappingItem item in mapping.Items)
            {
                if (item.IsSelected)
                {
                    if (item.AttributeLevel == XesToStagingAreaMappingItem.CaseLevel)
                    {
                        row[item.DatabaseAttribute.Name] = currentTrace.Attributes[item.DataSourceItemName];
                    }
                    else if (item.AttributeLevel == XesToStagingAreaMappingItem.EventLevel)
                    {
                        row[item.DatabaseAttribute.Name] = currentEvent.Attributes[item.DataSourceItemName];
                    }
                }
            }

            return row;
        }

        public override IDataSourceSchema ReadSchema()
        {
            return new XesSchema(Log);
        }
    }
}
