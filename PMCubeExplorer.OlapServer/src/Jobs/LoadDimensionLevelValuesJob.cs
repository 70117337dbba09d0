/*
 * Job that connects to the database, walks the metadata with a LoadDimensionLevelValuesVisitor and
 * disconnects again, reporting text status between the steps. The number of dimension levels,
 * counted once with a visitor when the job is built, is returned as the maximum progress value,
 * and the load visitor receives the same progress reporter.
 */
using System;
using System.Linq;
using System.Threading;
using PMCubeExplorer.Commons.Job;
using PMCubeExplorer.Database;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.OlapServer.Visitors;

namespace PMCubeExplorer.OlapServer.Jobs
{
	public class LoadDimensionLevelValuesJob : AbstractJob<VoidJobResult>
  {
    private MetadataContainer Metadata { get; set; }
    private Int32 DimensionLevelCount { get; set; }
    private IDBConnectionProvider ConnectionProvider { get; set; }

    public LoadDimensionLevelValuesJob(MetadataContainer metadata, IDBConnectionProvider connectionProvider)
    {
      this.Metadata = metadata;
      this.ConnectionProvider = connectionProvider;
      // Counted at construction, so dimension levels added to the metadata afterwards are not part
      // of the maximum progress value.
      CountDimensionLevelsVisitor countVisitor = new CountDimensionLevelsVisitor();
      this.Metadata.Accept(countVisitor);
      this.DimensionLevelCount = countVisitor.Count;
    }

    protected override VoidJobResult Operation(IProgress<IProgressInfo> progress, CancellationToken cancellationToken)
    {
      progress.Report(new DefaultProgressInfo("Connecting to database..."));
      // The connection must be open before the load visitor runs its queries.
      ConnectionProvider.Connect();
      progress.Report(new DefaultProgressInfo("Loading data..."));
      LoadDimensionLevelValuesVisitor loadVisitor = new LoadDimensionLevelValuesVisitor(this.ConnectionProvider, progress, null);
      this.Metadata.Accept(loadVisitor);

      progress.Report(new DefaultProgressInfo("Disconnecting from Database..."));
      // Disconnect is reached only when the load visitor finishes without throwing.
      ConnectionProvider.Disconnect();

      progress.Report(new DefaultProgressInfo("Processing metadata..."));

      return new VoidJobResult();
    }

    public override String GetHeader()
    {
      return "Loading dimension level values";
    }

    public override String GetDescription()
    {
      return "Loading dimension level values from database";
    }

    public override int MaximumProgressValue()
    {
      return DimensionLevelCount;
    }
  }
}
