/*
 * Saves and loads objects as XML through DataContractSerializer, with known types gathered from
 * the loaded plugins plus a fixed set of metadata and classifier types. Both directions rebuild
 * that list on every call, so reading a file needs the plugins that supplied the types it
 * contains. Failures are logged and turned into false or the default value of T rather than
 * thrown. The one exception is a null object passed to Serialize.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows;
using System.Xml;
using PMCubeExplorer.ConformanceChecking;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.DataSelection.Classifier;
using PMCubeExplorer.DataSelection.Filter;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.Metadata.Concept;
using PMCubeExplorer.ProcessDiscovery;
using PMCubeExplorer.ProcessModel;
using log4net;
using PMCubeExplorer.VisualizationV3.Style;

using PMCubeExplorer.VisualizationV3.ViewModel;


namespace PMCubeExplorer.MainV3.Utils
{
    /// <summary>
    /// Static class to serialize objects into xml files
    /// </summary>
    /// <remarks>
    /// Source: http://msdn.microsoft.com/de-de/library/83bx8fzk.aspx
    /// </remarks>
    public static class Serializer
    {
        #region Methods

        /// <summary>
        /// Serialize an object into a xml file at a given path
        /// </summary>
        /// <param name="filepath">The path of the file that should be written to</param>
        /// <param name="objectToSerialize">The object which should be serialized</param>
        public static bool Serialize(string filepath, object objectToSerialize)
        {
            // A null object is the one case that throws; every other failure is caught below and
            // reported as false.
            if (objectToSerialize == null)
            {
                throw new ArgumentNullException("objectToSerialize");
            }

            Stream streamWriter = null;

            try
            {
                // FileMode.Create truncates an existing file or creates a new one.
                streamWriter = File.Open(filepath, FileMode.Create);
                // The serializer is built for the runtime type, not the declared parameter type,
                // so the object is written with its own data contract.
                DataContractSerializer serializer = new DataContractSerializer(objectToSerialize.GetType(), GetKnownTypes());

                serializer.WriteObject(streamWriter, objectToSerialize);

                return true;
            }
            catch (Exception e)
            {
                if (_Logger.IsErrorEnabled)
                {
                    _Logger.Error(e);
                }
                // Callers learn of the failure only through this return value; the exception
                // itself is just logged.
                return false;
            }
            finally
            {
                if (streamWriter != null)
                {
                    streamWriter.Close();
                }
            }
        }

        /// <summary>
        /// Deserialize an object from an xml file which is at a given path
        /// </summary>
        /// <param name="filepath">The path of the file that should be read from</param>
        /// <param name="expectedType">The type of the object that should be read</param>
        public static T Deserialize<T>(string filepath, Type expectedType)
        {
            Stream reader = null;
            XmlDictionaryReader r = null;
            try
            {
                reader = File.Open(filepath, FileMode.Open);
                var serializer = new DataContractSerializer(expectedType, GetKnownTypes());
                // MaxDepth comes from application settings, so deeply nested object graphs can be
                // allowed through configuration; the other quotas keep their defaults.
                var qoutas = new XmlDictionaryReaderQuotas();
                qoutas.MaxDepth = Properties.Settings.Default.XmlDictionaryReaderQuotasMaxDepth;
                r = XmlDictionaryReader.CreateTextReader(reader, qoutas);
                // Passing true makes the reader verify that the root element matches the expected
                // type's contract. The cast to T then requires expectedType to be T or derived
                // from it.
                return (T)serializer.ReadObject(r, true);
            }
            catch (Exception e)
            {
                if (_Logger.IsErrorEnabled)
                {
                    _Logger.Error(e);
                }
                // A missing file, an invalid document or a failed cast all end here, so a null
                // result for a reference type means the load failed.
                return default(T);
            }
            finally
            {
                // The XML reader is closed before the stream it wraps.
                if (r != null)
                {
                    r.Close();
                }
                if (reader != null)
                {
                    reader.Close();
                }
            }     
        }
        
        public static T Deserialize<T>(string filepath)
        {
            // Used when the root type stored in the file is T itself.
            return Deserialize<T>(filepath, typeof(T));
        }

        public static string GetDefaultPath(string filename)
        {
            // The file name is joined to the folder of the executing assembly, so "settings.xml"
            // becomes "<assembly folder>\settings.xml".
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + filename;
        }
        
        private static IEnumerable<Type> GetKnownTypes()
        {
            List<Type> types = new List<Type>();
            
            // Types from process-model, conformance-checking and process-discovery plugins are
            // appended in that order.
            foreach (IProcessModelPlugin plugin in PluginManager.Instance.GetPlugins<IProcessModelPlugin>())
            {
                types.AddRange(plugin.GetSerializationTypes());
            }

            foreach(var plugin in PluginManager.Instance.GetPlugins<IConformanceCheckingPlugin>())
            {
                types.AddRange(plugin.GetSerializationTypes());
            }
            
            foreach (IProcessDiscoveryPlugin plugin in PluginManager.Instance.GetPlugins<IProcessDiscoveryPlugin>())
            {
                types.AddRange(plugin.SerializationTypes);
            }

            // These metadata and classifier types are added regardless of which plugins are
            // loaded.
            types.Add(typeof(Role));
            types.Add(typeof(Timestamp));
            types.Add(typeof(DimensionLevel));
            types.Add(typeof(AllLevel));

            types.Add(typeof(DimensionAttributeClassifier));
            types.Add(typeof(SimpleAttributeClassifier));
            
            return types;
        }
        
        #endregion
        
        #region Fields
        
        private static readonly ILog _Logger = LogManager.GetLogger(typeof(Serializer));
        
        #endregion
    }
}
