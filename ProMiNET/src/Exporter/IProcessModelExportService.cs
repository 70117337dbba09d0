using System;
using System.Windows.Controls;

namespace ProMiNET.Exporter
{
    /// <summary>
    /// Defines an exporter of <see cref="IProcessModel"/>.
    /// </summary>
    public interface IProcessModelExportService : IService
    {
        /// <summary>
        /// Export the <see cref="IProcessModel"/> given as <paramref name="pProcessModel"/> and
        /// uses <paramref name="pConnString"/> to determine where to export.
        /// </summary>
        /// <param name="pProcessModel">The process model to export</param>
        /// <param name="pConnString">The connection string to the source, should contain where (path) to export the result</param>
        /// <param name="pSurroundingControl">The control the will be notified if (un)expected events occur.</param>
        /// <returns> true if result was exported </returns>
        bool Export(String pConnString, IProcessModel pProcessModel, ContentControl pSurroundingControl);
    }
}
