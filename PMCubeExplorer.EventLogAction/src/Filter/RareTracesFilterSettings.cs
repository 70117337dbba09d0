namespace PMCubeExplorer.EventLogAction.Filter
{
    /// <summary>
    /// Settings of the rare traces filter.
    /// </summary>
    public class RareTracesFilterSettings : IEventLogActionSettings
    {
        /// <summary>
        /// Variants followed by fewer than this share of all cases are removed.
        /// </summary>
        public double MinRatio { get; set; }

        public RareTracesFilterSettings()
        {
            MinRatio = 0.1;
        }

        public IEventLogActionSettings Clone()
        {
            return new RareTracesFilterSettings { MinRatio = MinRatio };
        }
    }
}
