/*
 * Singleton that saves and loads a DatabaseSettingsContainer as XML encrypted with Windows DPAPI
 * for the current user. Writing serializes to memory, encrypts the bytes and overwrites the
 * configured file. Reading reverses these steps and returns null after logging any failure.
 * Plugins' settings subclasses must be registered through AddTypesToSerializer before such objects
 * are written or read, since XmlSerializer rejects derived types it was not told about.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Serialization;
using log4net;
using PMCubeExplorer.Database.Properties;

namespace PMCubeExplorer.Database
{
    public class DBService
    {
        private XmlSerializer Serializer { get; set; }
        /// <summary>
        /// Held only by the write path, so concurrent saves cannot interleave output to the same
        /// file.
        /// </summary>
        private readonly object syncLock = new object();

        private DBService()
        {
            // The default serializer knows only the container type; AddTypesToSerializer replaces
            // it.
            Serializer = new XmlSerializer(typeof (DatabaseSettingsContainer));
        }

        private static readonly ILog _Logger = LogManager.GetLogger(typeof(DBService));

        /// <summary>
        /// Created during static initialization; the private constructor keeps this the only
        /// instance.
        /// </summary>
        private static readonly DBService instance = new DBService();

        public static DBService Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Passed to both Protect and Unprotect; both sides must use the same bytes or decryption
        /// fails.
        /// </summary>
        private static readonly byte[] AdditionlEntropy = {0, 0, 0, 0, 0, 0};

        public void WriteConnectionsToEncryptedXml(DatabaseSettingsContainer connections)
        {
            lock (syncLock)
            {
                Settings settings = new Settings();
                MemoryStream mem = null;
                FileStream file = null;
                try
                {
                    mem = new MemoryStream();
                    // The XML is built and encrypted in memory, so the file is opened only after
                    // both steps succeed.
                    Serializer.Serialize(mem, connections);
                    byte[] serializedBytes = mem.ToArray();
                    byte[] encryptedBytes = ProtectedData.Protect(serializedBytes, AdditionlEntropy,
                        DataProtectionScope.CurrentUser);
                    // FileMode.Create truncates an existing file, so the previous contents are
                    // fully replaced.
                    file = new FileStream(settings.ConnectionsConfigFile, FileMode.Create);
                    file.Write(encryptedBytes, 0, encryptedBytes.Length);
                }
                finally
                {
                    if (mem != null)
                        mem.Close();
                    if (file != null)
                        file.Close();
                }
            }
        }

        public DatabaseSettingsContainer ReadConnectionsFromEncryptedXml()
        {
            DatabaseSettingsContainer result = null;
            Settings settings = new Settings();
            MemoryStream mem = null;
            
            try
            {
                // A missing file, data written by another Windows user, or corrupt XML all end in
                // the catch below, returning null.
                byte[] encryptedBytes = File.ReadAllBytes(settings.ConnectionsConfigFile);
                byte[] serializedBytes = ProtectedData.Unprotect(encryptedBytes, AdditionlEntropy,
                    DataProtectionScope.CurrentUser);
                mem = new MemoryStream(serializedBytes);
                result = (DatabaseSettingsContainer)Serializer.Deserialize(mem);
            }
            catch (Exception ex)
            {
                if (_Logger.IsErrorEnabled)
                {
                    _Logger.Error(ex);
                }
                return null;
            }
            finally
            {
                if (mem != null)
                    mem.Close();
            }
            return result;
        }

        public void AddTypesToSerializer(IEnumerable<Type> types)
        {
            // Each call discards earlier extra types, so pass the full set, e.g. GetSettingTypes
            // over all plugins.
            Serializer = new XmlSerializer(typeof(DatabaseSettingsContainer), types.ToArray());
        }
    }
}
