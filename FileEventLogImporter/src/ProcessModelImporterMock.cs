/*
 * Offers a process-model import service over a Models folder under the XES support folder, which
 * is created on construction and offered as the only feasible connection string. The folder is
 * only checked for existence: listing returns the single fixed name RepairExampleModel whenever it
 * exists, and Import returns a new MockProcessModel whatever connection string or name it
 * receives. Date and processor queries throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using ProMiNET;
using ProMiNET.Importer;
using ProMiNET.Logging;
using XesNet.Util;

namespace FileEventLogImporter
{
    internal class ProcessModelImporterMock : IProcessModelImportService
    {
        private readonly string mDescription;
        private readonly string mName;

        /// <summary>
        /// Created by the constructor if absent, along with any missing parent folders.
        /// </summary>
        private readonly string mDefaultModelDirectory = XRuntimeUtils.GetSupportFolderPath() +
                                                       Path.DirectorySeparatorChar + "Models";

        public ProcessModelImporterMock()
        {
            mName = "Process Model file importer";
            mDescription = "Imports a process model from the file system.";

            //create the directory if not already existing
            if (!Directory.Exists(mDefaultModelDirectory))
            {
                Directory.CreateDirectory(mDefaultModelDirectory);
            }
        }

        #region IInformation Members

        public string Description
        {
            get { return mDescription; }
        }

        public string Name
        {
            get { return mName; }
        }

        #endregion

        #region IProcessModelImportService Members

        public Dictionary<string, string> GetFeasibleConnectionStrings()
        {
            var feasibleConnStrings = new Dictionary<string, string>();

            // The key is the folder path used as connection string; the value is a display label.
            feasibleConnStrings.Add(mDefaultModelDirectory, "Default folder");

            return feasibleConnStrings;
        }

        public List<string> GetProcessModelNames(string pConnString)
        {
            var filenames = new List<string>();

            // A missing folder gives an empty list; a null or empty connection string throws from
            // IsConnectionStringValid instead.
            if (!IsConnectionStringValid(pConnString))
            {
                LogUtils.Log(LogLevel.Error, string.Format("A directory at '{0}' does not exist!", pConnString));
                return filenames;
            }

            filenames.Add("RepairExampleModel");
            return filenames;
        }

        public List<string> GetProcessModelNamesByDate(string pConnString, DateTime pDate)
        {
            throw new NotSupportedException();
        }

        public List<string> GetProcessModelNamesByProcessor(string pConnString, string pProcessor)
        {
            throw new NotSupportedException();
        }

        public IProcessModel Import(string pConnString, string pModelName, ContentControl pSurroundingControl)
        {
            // Neither argument is examined, not even the connection string.
            return new MockProcessModel();
        }

        #endregion

        private bool IsConnectionStringValid(string pConnString)
        {
            // Logs and then throws ArgumentException when the string is null or empty; otherwise
            // reports whether the folder exists.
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
    }
}
