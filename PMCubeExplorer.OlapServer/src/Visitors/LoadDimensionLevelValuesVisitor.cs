/*
 * Fills the Values of each DimensionLevel that is visited by querying that level's table. For each
 * level it reports a loading message, runs a SELECT of the id, value and description columns
 * through the connection provider, which hands rows to a DimensionLevelValueLineProcessor, then
 * stores the collected values on the level and reports one unit of progress.
 */
using System;
using System.Text;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.Database;
using PMCubeExplorer.Commons.Job;
using PMCubeExplorer.Commons.UI.Controls;

namespace PMCubeExplorer.OlapServer.Visitors
{
    public class LoadDimensionLevelValuesVisitor : AbstractOnePassMetadataVisitor
    {
        private IDBConnectionProvider ConnectionProvider { get; set; }
        private IProgress<IProgressInfo> Progress { get; set; }
        private ProgressIndicator Indicator { get; set; }

        public LoadDimensionLevelValuesVisitor(IDBConnectionProvider provider, IProgress<IProgressInfo> progress, ProgressIndicator indicator)
        {
            ConnectionProvider = provider;
            Progress = progress;
            Indicator = indicator;
        }

        public override void VisitOnce(AbstractMetadataElement elem)
        {
            //Loading...
            if (elem is DimensionLevel)
            {
                var level = (elem as DimensionLevel);

                // Progress takes precedence; the indicator is used only when no IProgress was
                // given, and with neither, nothing is reported.
                if (Progress != null)
                {
                    Progress.Report(new DefaultProgressInfo("Loading... " + level.Dimension.Name + "." + level.Name));
                }
                else if (Indicator != null)
                {
                    Indicator.ReportProgress("Loading... " + level.Dimension.Name + "." + level.Name);
                }
                var processor = new DimensionLevelValueLineProcessor(level);
                ConnectionProvider.ProcessLinesOnRead(BuildSQL(level.TableInfo), processor);

                // Replaces any values loaded earlier with the new collection.
                level.Values = processor.Values;

                if (Progress != null)
                {
                    Progress.Report(new DefaultProgressInfo(1));
                }
                else if (Indicator != null)
                {
                    Indicator.ReportProgress(1d);
                }
            }
        }

        /// <summary>
        /// Builds an unfiltered query: Id "ID", Value "VAL", Description "DESC" and Name "LEVELS"
        /// give "SELECT ID, VAL, DESC FROM LEVELS", with names inserted verbatim and unquoted.
        /// </summary>
        private string BuildSQL(DimensionLevelTableInfo table)
        {
            var query = new StringBuilder();
            query.Append("SELECT ").Append(table.Id).Append(", ").Append(table.Value).Append(", ").Append(table.Description);
            query.Append(" FROM ").Append(table.Name);

            return query.ToString();
        }
    }
}
