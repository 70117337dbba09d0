namespace PMCubeExplorer.EventLogAction
{
    /// <summary>
    /// A event log action settings.
    /// </summary>
    public interface IEventLogActionSettings
    {
        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>The cloned action settings instance.</returns>
        IEventLogActionSettings Clone();
    }
}
