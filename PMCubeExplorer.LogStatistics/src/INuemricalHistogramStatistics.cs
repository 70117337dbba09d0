namespace PMCubeExplorer.LogStatistics
{
    /// <summary>
    /// A statistic of numbers, shown in a histogram of NumberOfBins bins.
    /// </summary>
    public interface INuemricalHistogramStatistics : ILogStatistics
    {
        int NumberOfBins { get; set; }
    }
}
