namespace PMCubeExplorer.Commons.Job
{
    /// <summary>
    /// This interface allows to report progress while executing long-running job.
    /// It's primarily used when implementing background jobs for respecting UI thread
    /// on updating progress bar on GUI.
    /// </summary>
    public interface IProgressInfo
    {
        /// <summary>
        /// Indicates the progress of job.
        /// Minimum value is one, and maximum value is calculated within job
        /// since this value depends on job to execute and thus can't be known beforehand.
        /// </summary>
        int Progress { get; }

        /// <summary>
        /// additional information about the progress report.
        /// If not null, this information will be shown alongside the progress bar.
        /// </summary>
        string Message { get; }

        /// <summary>
        /// Flag to indicate whether message should be updated.
        /// By default it's set to false. Once read, it should be reset to false as well.
        /// </summary>
        bool IsUpdateMessage { get; }
    }
}
