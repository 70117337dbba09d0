using System;
using System.Windows.Controls;

namespace ProMiNET.Exporter
{
    /// <summary>
    /// Defines an exporter of an analysis result.
    /// </summary>
    public interface IAnalysisResultExportService : IService
    {
        /// <summary>
        /// Export the <see cref="AnalysisResult"/> given as <paramref name="pAnalysisResult"/> and
        /// uses <paramref name="pConnString"/> to determine where to export.
        /// </summary>
        /// <param name="pAnalysisResult">The actual analysis result to export</param>
        /// <param name="pConnString">The connection string to the target, should contain where (path) to export the result</param>
        /// <param name="pSurroundingControl">The control the will be notified if (un)expected events occur.</param>
        bool Export(String pConnString, AnalysisResult pAnalysisResult, ContentControl pSurroundingControl);
    }
}
