/*
 * Serves XES event logs stored as files in a directory: the connection string is the folder path,
 * and a log name is a file name without its extension. The listing methods scan only the folder's
 * top level for .xes files, optionally keeping those whose creation or last-write day matches a
 * date, and strip the extension. Import and ImportFiltered add the extension back, check that the
 * file exists and hand a read stream to EventLogParser. IsConnectionStringValid throws on a null
 * or empty string but reports false for a missing folder. Queries by processor, timestamp range or
 * attribute keys throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using FileEventLogImporter.Utils;
using ProMiNET.Importer;
using ProMiNET.Logging;
using XesNet.Model;
using XesNet.Util;

namespace FileEventLogImporter
{
    public class LogFileImporter : IEventLogImportService
    {
        /// <summary>
        /// Logs folder under the XES support folder; the constructor creates it, so the default
        /// connection string from GetFeasibleConnectionStrings points at an existing directory.
        /// </summary>
        private readonly string mDefaultLogDirectory = XRuntimeUtils.GetSupportFolderPath() +
                                                       Path.DirectorySeparatorChar + "Logs";

        public LogFileImporter()
        {
            Name = "Event Log File Importer";
            Description = "This event log importer can be used to import xes files from the dirctory. \n" +
                          "Filtering the event log that shall be imported is not possible with this importer \n\n" +
                          "This importer provides the default connection string to '" + mDefaultLogDirectory + "'.\n" +
                          "But all valid paths to a folder containing XES files are sufficient.";

            //create the directory if not already existing
            if (!Directory.Exists(mDefaultLogDirectory))
            {
                // CreateDirectory also creates any missing parent folders.
                Directory.CreateDirectory(mDefaultLogDirectory);
            }
        }

        #region IInformation Members

        public string Description { get; private set; }
        public string Name { get; private set; }

        #endregion

        #region IEventLogImportService Members

        public Dictionary<string, string> GetFeasibleConnectionStrings()
        {
            var feasibleConnStrings = new Dictionary<string, string>();

            // The key is the connection string itself; the value is a label for display.
            feasibleConnStrings.Add(mDefaultLogDirectory, "Default folder");

            return feasibleConnStrings;
        }

        public List<string> GetEventLogNames(string pConnString)
        {
            var filenames = new List<string>();

            // A missing folder yields an empty list rather than an exception; a null or empty
            // string still throws from IsConnectionStringValid.
            if (!IsConnectionStringValid(pConnString))
            {
                LogUtils.Log(LogLevel.Error, string.Format("A directory at '{0}' does not exist!", pConnString));
                return filenames;
            }

            foreach (string filePath in GetXesFilePaths(pConnString))
            {
                string filename;
                // Names come back without their extension, e.g. C:\Logs\repair.xes becomes repair;
                // Import accepts that form because GetFileConnString appends .xes again.
                if (ExtractFileName(filePath, out filename))
                {
                    filenames.Add(filename);
                }
            }

            return filenames;
        }

        public List<string> GetEventLogNamesByCreationDate(string pConnString, DateTime pDate)
        {
            return GetEventLogNamesByDate(pConnString, pDate, true);
        }

        public List<string> GetEventLogNamesByModificationDate(string pConnString, DateTime pDate)
        {
            return GetEventLogNamesByDate(pConnString, pDate, false);
        }

        public List<string> GetEventLogNamesByProcessor(string pConnString, string pProcessor)
        {
            throw new NotSupportedException();
        }

        public IXLog Import(string pConnString, string pEventLogName, ContentControl pSurroundingControl)
        {
            if (!IsConnectionStringValid(pConnString))
            {
                LogUtils.Log(LogLevel.Error, "No directory with the given connection string exists");
                return null;
            }

            // Throws ArgumentException for an empty log name and FileNotFoundException for a
            // missing file, logging each before throwing.
            string filepath = GetFileConnString(pConnString, pEventLogName);

            //Parse the log
            IXLog completeLog = EventLogParser.GetCompleteLog(File.OpenRead(filepath));

            return completeLog;
        }

        public IXLog ImportFiltered(string pConnString, string pEventLogName, IXAttribute pTraceIdLowerLimit,
                                    IXAttribute pTraceIdUpperLimit, ContentControl pSurroundingControl)
        {
            if (!IsConnectionStringValid(pConnString))
            {
                LogUtils.Log(LogLevel.Error, "No directory with the given connection string exists");
                return null;
            }

            // Both limits must be non-null and carry a key before the parser is called; the first
            // one that fails ends the call with null.
            if (!IsIXAttributeVAlid(pTraceIdLowerLimit))
            {
                LogUtils.Log(LogLevel.Error, "The given attribute for lower limit is not valid!");
                return null;
            }

            if (!IsIXAttributeVAlid(pTraceIdUpperLimit))
            {
                LogUtils.Log(LogLevel.Error, "The given attribute for upper limit is not valid!");
                return null;
            }

            string filepath = GetFileConnString(pConnString, pEventLogName);

            //Parse the log
            IXLog filteredLog = EventLogParser.GetFilteredLog(File.OpenRead(filepath), pTraceIdLowerLimit,
                                                              pTraceIdUpperLimit);

            return filteredLog;
        }

        public IXLog ImportFiltered(string pConnString, string pEventLogName, IXAttributeTimestamp pFirstDate,
                                    IXAttributeTimestamp pLastDate, ContentControl pSurroundingControl)
        {
            throw new NotSupportedException();
        }

        public IXLog ImportFilteredTracesHaving(string pConnString, string pEventLogName,
                                                IList<string> pDemandeAttributKeys, ContentControl pSurroundingControl)
        {
            throw new NotSupportedException();
        }

        public IXLog ImportFilteredEventsHaving(string pConnString, string pEventLogName,
                                                IList<string> pDemandedAttributeKeysOfEvents,
                                                ContentControl pSurroundingControl)
        {
            throw new NotSupportedException();
        }

        #endregion

        /// <summary>
        /// Returns false and logs a warning when the path has no file-name part; otherwise it cuts
        /// at the last dot, so repair.v2.xes becomes repair.v2. Callers pass only paths from
        /// GetXesFilePaths, which end in .xes, so a dot is present.
        /// </summary>
        private static bool ExtractFileName(string pFile, out string pFileName)
        {
            pFileName = Path.GetFileName(pFile);
            if (string.IsNullOrEmpty(pFileName))
            {
                LogUtils.Log(LogLevel.Warning,
                             string.Format(
                                           "File '{0}' didn't contain a correct file name, therefore it was skipped!",
                                           pFile));
                return false;
            }
            pFileName = pFileName.Remove(pFileName.LastIndexOf(".", StringComparison.Ordinal));

            return true;
        }

        /// <summary>
        /// Shared by the creation-date and modification-date queries; pCreationDate picks which
        /// file timestamp is compared.
        /// </summary>
        private List<string> GetEventLogNamesByDate(string pConnString, DateTime pDate, bool pCreationDate)
        {
            var filenames = new List<string>();

            if (!IsConnectionStringValid(pConnString))
            {
                LogUtils.Log(LogLevel.Error, string.Format("A directory at '{0}' does not exist!", pConnString));
                return filenames;
            }

            foreach (string filePath in GetXesFilePaths(pConnString))
            {
                var file = new FileInfo(filePath);
                if (pCreationDate)
                {
                    // Only the calendar day counts: a file created at 14:30 on a day matches a
                    // pDate of that same day at any time, with FileInfo times in local time.
                    if (!file.CreationTime.Date.Equals(pDate.Date))
                    {
                        continue;
                    }
                }
                else
                {
                    if (!file.LastWriteTime.Date.Equals(pDate.Date))
                    {
                        continue;
                    }
                }

                string filename;
                if (ExtractFileName(filePath, out filename))
                {
                    filenames.Add(filename);
                }
            }

            return filenames;
        }

        private string GetFileConnString(string pConnString, string pEventLogName)
        {
            string eventLogName;
            if (string.IsNullOrEmpty(pEventLogName))
            {
                var e = new ArgumentException("Name of the event log is null or empty!");
                LogUtils.Log(LogLevel.Error, "The event log name cant't be null or empty!", e);
                throw e;
            }
            // The suffix check ignores case, so repair.XES is kept as it is and repair becomes
            // repair.xes.
            eventLogName = pEventLogName.EndsWith(".xes", StringComparison.OrdinalIgnoreCase)
                               ? pEventLogName
                               : pEventLogName + ".xes";

            // Joined with a backslash: C:\Logs and repair give C:\Logs\repair.xes.
            string filepath = pConnString + "\\" + eventLogName;

            if (!File.Exists(filepath))
            {
                var e = new FileNotFoundException(string.Format("The file at '{0}' does not exist!", filepath));
                LogUtils.Log(LogLevel.Error, "The connection string and event log file name ahve to be valid!", e);
                throw e;
            }

            return filepath;
        }

        private IEnumerable<string> GetXesFilePaths(string pConnString)
        {
            // EnumerateFiles without a pattern lists only the folder's top level, and yield makes
            // the scan lazy, so entries are read as the caller iterates.
            foreach (string filePath in Directory.EnumerateFiles(pConnString))
            {
                // Lower-casing makes the extension match case-insensitive.
                if (filePath.ToLower().EndsWith(".xes"))
                {
                    yield return filePath;
                }
            }
        }

        private bool IsConnectionStringValid(string pConnString)
        {
            // A null or empty connection string is thrown as a caller error, while a nonexistent
            // folder just returns false so callers can log it and return an empty list or null.
            if (string.IsNullOrEmpty(pConnString))
            {
                var e =
                    new ArgumentException(
                                          "Given connection string is null or empty, therfore no event log can be loaded!");
                LogUtils.Log(LogLevel.Error, "connection string has to be set!", e);
                throw e;
            }

            return Directory.Exists(pConnString);
        }

        private bool IsIXAttributeVAlid(IXAttribute pXAttribute)
        {
            // Fails for a null attribute or one without a key; the attribute's value is not
            // checked here.
            if (pXAttribute == null)
            {
                LogUtils.Log(LogLevel.Error, "Given attribute is null");
                return false;
            }
            if (string.IsNullOrEmpty(pXAttribute.Key))
            {
                LogUtils.Log(LogLevel.Error, "The key of the given attribute is not set.");
                return false;
            }
            return true;
        }
    }
}
