using ProMiNET;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using XesNet.Model;

namespace ProMiNET.Importer
{
    /// <summary>
    /// Defines an event log import service.
    /// </summary>
    public interface IEventLogImportService : IService
    {
        /// <summary>
        /// Allows unfiltered access to database, gets all event log names and returns them as list.
        /// </summary>
        /// <param name="pConnString">The connection string to the source, should contain path (file) or login information</param>
        /// <returns>List of all event log names</returns>
        List<String> GetEventLogNames(String pConnString);

        /// <summary>
        /// Allows a filtered access on names of all event logs regarding the given date <paramref name="pDate"/>.
        /// <para> The importer creator is free in which time order to sort the event log containing data and the filtered result.</para>
        /// </summary>
        /// <param name="pConnString">The connection string to the source, should contain path (file) or login information</param>
        /// <param name="pDate">The date criteria the event log must fulfill</param>
        /// <returns>List of filtered event log names</returns>
        List<String> GetEventLogNamesByCreationDate(String pConnString, DateTime pDate);

        /// <summary>
        /// Allows a filtered access on names of all event logs regarding the given date <paramref name="pDate"/>.
        /// </summary>
        /// <param name="pConnString">The connection string to the source, should contain path (file) or login information</param>
        /// <param name="pDate">Gives the date of the last event log modification, event logs modified after this date will be part of the result</param>
        /// <returns>List of filtered event log names</returns>
        List<String> GetEventLogNamesByModificationDate(String pConnString, DateTime pDate);
        
        /// <summary>
        /// Allows a filtered access on names of all event logs regarding the given processor <paramref name="pProcessor"/>.
        /// <para> The importer creator is free in which time order to sort the event log containing data and the filtered result.</para>
        /// </summary>
        /// <param name="pConnString">The connection string to the source, should contain path (file) or login information</param>
        /// <param name="pProcessor">The processor criteria the event log must fulfill</param>
        /// <returns>List of filtered event log names</returns>
        List<String> GetEventLogNamesByProcessor(String pConnString, String pProcessor);
        
        /// <summary>
        /// Imports the specified event log from database.
        /// For listing the different possible values for <paramref name="pEventLogName"/> please refer 
        /// to the GetEventLogNamesX methods.
        /// </summary>
        /// <param name="pConnString">The connection string to the source, should contain path (file) or login information</param>
        /// <param name="pEventLogName">The name of the actual event log to import</param>
        /// <param name="pSurroundingControl">The control the will be notified if (un)expected events occur.</param>
        /// <returns>The event log to import, if nothing could be imported null is returned</returns>
        IXLog Import(String pConnString, String pEventLogName, ContentControl pSurroundingControl);

        /// <summary>
        /// Imports the specified event log from database.
        /// For listing the different possible values for <paramref name="pEventLogName"/> please refer 
        /// to the GetEventLogNamesX methods.
        /// <para>
        /// The returned event log will contain only traces with ids in the specified range, excluding boundary values.
        /// </para>
        /// </summary>
        /// <param name="pConnString">The connection string to the source, should contain path (file) or login information</param>
        /// <param name="pEventLogName">The name of the actual event log to import</param>
        /// <param name="pTraceIdLowerLimit">The lower Id limit</param>
        /// <param name="pTraceIdUpperLimit">The upper Id limit</param>
        /// <param name="pSurroundingControl">The control the will be notified if (un)expected events occur.</param>
        /// <returns>The event log to import, if nothing could be imported null is returned</returns>
        IXLog ImportFiltered(String pConnString, String pEventLogName, IXAttribute pTraceIdLowerLimit, IXAttribute pTraceIdUpperLimit, ContentControl pSurroundingControl);

        /// <summary>
        /// Imports the specified event log from database.
        /// For listing the different possible values for <paramref name="pEventLogName"/> please refer 
        /// to the GetEventLogNamesX methods.
        /// <para>
        /// The returned event log will contain only traces with XDate attributes with a value greater or equal than <paramref name="pFirstDate"/>
        /// and smaller or equal than <paramref name="pLastDate"/>.
        /// </para>
        /// </summary>
        /// <param name="pConnString">The connection string to the source, should contain path (file) or login information</param>
        /// <param name="pEventLogName">The name of the actual event log to import</param>
        /// <param name="pFirstDate">Selected date range will include this date</param>
        /// <param name="pLastDate">Selected date range will include this date</param>
        /// <param name="pSurroundingControl">The control the will be notified if (un)expected events occur.</param>
        /// <returns>The event log to import, if nothing could be imported null is returned</returns>
        IXLog ImportFiltered(String pConnString, String pEventLogName, IXAttributeTimestamp pFirstDate, IXAttributeTimestamp pLastDate, ContentControl pSurroundingControl);

        /// <summary>
        /// Imports the specified event log from database.
        /// For listing the different possible values for <paramref name="pEventLogName"/> please refer 
        /// to the GetEventLogNamesX methods.
        /// <para>
        /// The returned event log will only contain traces having the specified attribute in <paramref name="pDemandeAttributKeys"/>.
        /// </para>
        /// </summary>
        /// <param name="pConnString">The connection string to the source, should contain path (file) or login information</param>
        /// <param name="pEventLogName">The name of the actual event log to import</param>
        /// <param name="pDemandeAttributKeys">The attribute key under which the attribute must be stored in a trace</param>
        /// <param name="pSurroundingControl">The control the will be notified if (un)expected events occur.</param>
        /// <returns>The event log to import, if nothing could be imported null is returned</returns>
        IXLog ImportFilteredTracesHaving(String pConnString, String pEventLogName, IList<String> pDemandeAttributKeys, ContentControl pSurroundingControl);
         
        /// <summary>
        /// Imports the specified event log from database.
        /// For listing the different possible values for <paramref name="pEventLogName"/> please refer 
        /// to the GetEventLogNamesX methods.
        /// <para>
        /// The returned event log will only contain traces having the specified attribute in <paramref name="pDemandedAttributeKeysOfEvents"/>.
        /// </para>
        /// </summary>
        /// <param name="pConnString">The connection string to the source, should contain path (file) or login information</param>
        /// <param name="pEventLogName">The name of the actual event log to import</param>
        /// <param name="pDemandedAttributeKeysOfEvents">The attribute key under which the attribute must be stored in a trace</param>
        /// <param name="pSurroundingControl">The control the will be notified if (un)expected events occur.</param>
        /// <returns>The event log to import, if nothing could be imported null is returned</returns>
        IXLog ImportFilteredEventsHaving(String pConnString, String pEventLogName, IList<String> pDemandedAttributeKeysOfEvents, ContentControl pSurroundingControl);
    }
}
