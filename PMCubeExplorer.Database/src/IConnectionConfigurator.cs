namespace PMCubeExplorer.Database
{
    /// <summary>
    /// Holds the settings being edited; NewSettings replaces them with a fresh object.
    /// </summary>
    public interface IConnectionConfigurator
    {
        IDatabaseSettings Settings { get; set; }

        /// <summary>
        /// initializes the configurator with a new IDatabaseConnectionSettings object
        /// </summary>
        void NewSettings();
    }
}
