namespace PMCubeExplorer.EventLogAction 
{
    /// <summary>
    /// An event log action configurator.
    /// </summary>
    public interface IConfigurator
    {
        /// <summary>
        /// Gets the settings.
        /// </summary>
        /// <value>
        /// The settings.
        /// </value>
        IEventLogActionSettings Settings { get; }
    }
}
