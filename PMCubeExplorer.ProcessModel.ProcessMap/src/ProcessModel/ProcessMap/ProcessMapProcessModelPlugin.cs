/*
 * Saves and loads process models for this plugin, which names the ProcessMap type, its ".pm"
 * extension and a file-dialog filter. Serialize writes whatever IProcessModel it is given with
 * BinaryFormatter, and Deserialize reads it back. Both methods close the stream in finally, even
 * when the formatter throws.
 */
using PMCubeExplorer.Commons;
using PMCubeExplorer.Commons.Plugin;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
namespace PMCubeExplorer.ProcessModel.ProcessMap
{
    /// <summary>
    /// This is the plugin for the process map class.
    /// </summary>
    [Export(typeof(IPlugin))]
    public class ProcessMapProcessModelPlugin : IProcessModelPlugin
    {
        public string Name
        {
            get { return "Process map"; }
        }

        public Type ModelType
        {
            get { return typeof(ProcessMap); }
        }

        public string FileExtension
        {
            get { return ".pm"; }
        }

        public string FileFilter
        {
            get { return "Process map (*.pm)|*.pm"; }
        }

        public void Serialize(string filename, IProcessModel processModel)
        {

            Stream stream = null;
            try
            {
                // FileMode.Create overwrites an existing file of the same name.
                stream = File.Open(filename, FileMode.Create);
                BinaryFormatter serializer = new BinaryFormatter();
                serializer.Serialize(stream, processModel);
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }

        public IProcessModel Deserialize(string filename)
        {
            Stream stream = null;
            IProcessModel result;
            try
            {
                // FileMode.Open throws if the file is missing, and that exception reaches the
                // caller.
                stream = File.Open(filename, FileMode.Open);
                BinaryFormatter deserializer = new BinaryFormatter();
                // Commons.Binder resolves each stored type from "typeName, assemblyName" and
                // throws SerializationException when none is found.
                deserializer.Binder = new Commons.Binder();
                // The cast throws if the stored root object is not an IProcessModel.
                result = (IProcessModel)deserializer.Deserialize(stream);
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
            return result;
        }


        public List<Type> GetSerializationTypes()
        {
            // These are the node, edge and map types that a ProcessMap graph contains.
            return new List<Type>() { typeof(Activity), typeof(Cluster), typeof(Edge), typeof(Node), typeof(ProcessMap) };
        }
    }
}
