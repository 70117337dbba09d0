using System;
using System.Threading;
using System.Threading.Tasks;

namespace PMCubeExplorer.Commons.Job
{
    /// <summary>
    /// Abstract class for Jobs that are computative tasks which might throw an error.
    ///
    /// This class provides a safe way of executing the task as
    /// it wraps all exceptions.
    ///
    /// Superclasses might provide a finer way to report progress.
    /// </summary>
    /// <typeparam name="T"> optional result type of this task</typeparam>
    public abstract class AbstractJob<T> : IJob<T> where T : IJobResult
    {
        /// <summary>
        /// returns true if an excpetion is thrown while executing this task.
        /// </summary>
        public bool IsError { get;private set; }

        public Task<T> BuildTask(IProgress<IProgressInfo> progress, CancellationToken cancellationToken)
        {
            // The task starts at once on the thread pool. The token goes only to Operation, so
            // cancellation is up to Operation.
            return Task.Factory.StartNew( () =>
            {
                try
                {
                    return Operation(progress, cancellationToken);
                }
                catch (Exception e)
                {
                    // The task never faults: the error is shown, IsError is set, and the result is
                    // default(T), which is null for class results.
                    ExceptionDialog.ShowException(e);
                    // Set on the worker thread and never cleared, so it stays true after any
                    // failed run of this instance.
                    IsError = true;

                    return default(T);
                }
            }
            );
        }

        /// <summary>
        /// Runs off the UI thread. It must check cancellationToken itself and report through
        /// progress.
        /// </summary>
        protected abstract T Operation(IProgress<IProgressInfo> progress, CancellationToken cancellationToken);

        /// <summary>
        /// Provides a header for this job
        /// </summary>
        /// <returns></returns>
        public abstract string GetHeader();
        
        /// <summary>
        /// Provides a short description for this job
        /// </summary>
        /// <returns></returns>
        public abstract string GetDescription();
        
        /// <summary>
        /// Provides an expected progress value which is used for this operation
        /// </summary>
        /// <returns></returns>
        public abstract int MaximumProgressValue();
    }
}
