using PMCubeExplorer.Commons.Job;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PMCubeExplorer.Commons.Job
{
    /// <summary>
    /// This interface defines a method which should be called from a background thread
    /// e.g. BackgroundWorker 
    /// </summary>
    /// <typeparam name="T">a job result that should be returned from a background job</typeparam>
    public interface IJob<T> where T : IJobResult
    {
        /// <summary>
        /// This method should be called by a background worker from a background thread.
        /// 
        /// Returns T -> Job result.
        /// Allows also to report progress info.
        /// </summary>
        Task<T> BuildTask(IProgress<IProgressInfo> progress, CancellationToken cancellationToken);

        /// <summary>
        /// Header is meant to be a short text describing the job.
        /// </summary>
        String GetHeader();

        /// <summary>
        /// Description should characterize the job at hand in a short but meaningful text
        /// </summary>
        String GetDescription();

        /// <summary>
        /// Indicates the maximum progress value supported by the job.
        /// </summary>
        /// <returns>max progress value</returns>
        int MaximumProgressValue();

        /// <summary>
        /// Indicates whether error occurred during execution of job.
        /// </summary>
        bool IsError {
			get; 
		}
    }
}
