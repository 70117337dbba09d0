namespace PMCubeExplorer.Commons.Job
{
    /// <summary>
    /// This interface is intended to be called from an UI thread.
    /// 
    /// It should be called on a job result from a background thread in an UI method.
    /// This allows to write two methods for executing a job:
    ///     - one that is called from a background thread
    ///     - one that is called from an UI thread
    /// By using the IUIJob on the result object of a background thread the results of
    /// a background thread are written to an output stream which is in fact inside
    /// an UI thread.
    /// </summary>
    /// <typeparam name="T">result type of background job</typeparam>
    public interface IUIJob<T> where T : IJobResult
    {
       /// <summary>
       /// Receives the result produced by the background job and runs on the UI thread, so UI
       /// controls can be updated here.
       /// </summary>
       void Operation(T result);
    }
}
