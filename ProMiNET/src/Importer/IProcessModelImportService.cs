using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace ProMiNET.Importer
{
    /// <summary>
    /// Defines an importer of a process model.
    /// </summary>
    public interface IProcessModelImportService : IService
    {
        /// <summary>
        /// Allows unfiltered access to database, gets all process model names and returns them as list.
        /// </summary>
        /// <param name="pConnString">The connection string to the source, should contain path (file) or login information</param>
        /// <returns>List of all process model names</returns>
        List<String> GetProcessModelNames(String pConnString);

        /// <summary>
        /// Allows a filtered access on names of all process models regarding the given date <paramref name="pDate"/>.
        /// <para> The importer creator is free in which time order to sort the process model containing data and the filtered result.</para>
        /// </summary>
        /// <param name="pConnString">The connection string to the source, should contain path (file) or login information</param>
        /// <param name="pDate">The date criteria the process model must fulfill</param>
        /// <returns>List of filtered process model names</returns>
        List<String> GetProcessModelNamesByDate(String pConnString, DateTime pDate);

        /// <summary>
        /// Allows a filtered access on names of all process models regarding the given processor <paramref name="pProcessor"/>.
        /// <para> The importer creator is free in which time order to sort the process model containing data and the filtered result.</para>
        /// </summary>
        /// <param name="pConnString">The connection string to the source, should contain path (file) or login information</param>
        /// <param name="pProcessor">The processor criteria the process model must fulfill</param>
        /// <returns>List of filtered process model names</returns>
        List<String> GetProcessModelNamesByProcessor(String pConnString, String pProcessor);

        /// <summary>
        /// Imports the specified process model from database.
        /// For listing the different possible values for <paramref name="pModelName"/> please refer 
        /// to the GetProcessModelNamesX methods.
        /// </summary>
        /// <param name="pConnString">The connection string to the source, should contain path (file) or login information</param>
        /// <param name="pModelName">The name of the actual process model to import</param>
        /// <param name="pSurroundingControl">The control the will be notified if (un)expected events occur.</param>
        /// <returns>The process model to import, if nothing could be imported null is returned</returns>
        IProcessModel Import(String pConnString, String pModelName, ContentControl pSurroundingControl);
    }
}
