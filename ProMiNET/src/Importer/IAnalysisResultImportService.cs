using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace ProMiNET.Importer
{
    /// <summary>
    /// Defines an importer of an analysis result.
    /// </summary>
    public interface IAnalysisResultImportService : IService
    {
        /// <summary>
        /// Allows unfiltered access to database, gets all analysis result names and returns them as list.
        /// </summary>
        /// <param name="pConnString">The connection string to the source, should contain path (file) or login information</param>
        /// <returns>List of all analysis result names</returns>
        List<String> GetAnalysisResultNames(String pConnString);

        /// <summary>
        /// Allows a filtered access on names of analysis' results regarding the given date <paramref name="pDate"/>.
        /// <para> The importer creator is free in which time order to sort the analysis result containing data and the filtered result.</para>
        /// </summary>
        /// <param name="pConnString">The connection string to the source, should contain path (file) or login information</param>
        /// <param name="pDate">The date criteria the result has to fulfill</param>
        /// <returns>List of filtered analysis result names</returns>
        List<String> GetAnalysisResultNamesByDate(String pConnString, DateTime pDate);

        /// <summary>
        /// Allows a filtered access on names of analysis' results regarding the given processor <paramref name="pProcessor"/>.
        /// <para> The importer creator is free in which time order to sort the analysis result containing data and the filtered result.</para>
        /// </summary>
        /// <param name="pConnString">The connection string to the source, should contain path (file) or login information</param>
        /// <param name="pProcessor">The processor criteria the result has to fulfill</param>
        /// <returns>List of filtered analysis result names</returns>
        List<String> GetAnalysisResultNamesByProcessor(String pConnString, String pProcessor);
        
        /// <summary>
        /// Imports the specified analysis result from the given <paramref name="pConnString"/>.
        /// For listing the different possible values for <paramref name="pResultName"/> please refer 
        /// to the GetAnalysisResultNamesX methods.
        /// </summary>
        /// <param name="pConnString">The connection string to the source, should contain path (file) or login information</param>
        /// <param name="pResultName">The name of the actual event log to import</param>
        /// <param name="pSurroundingControl">The control the will be notified if (un)expected events occur.</param>
        /// <returns>The analysis result to import, if nothing could be imported null is returned</returns>
        AnalysisResult Import(String pConnString, String pResultName, ContentControl pSurroundingControl);
    }
}
