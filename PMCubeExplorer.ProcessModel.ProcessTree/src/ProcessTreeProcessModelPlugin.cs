using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.ProcessModel.ProcessTree.Visitors;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace PMCubeExplorer.ProcessModel.ProcessTree
{
    /// <summary>
    /// Exported through MEF so the host finds it as an IPlugin without a direct reference.
    /// </summary>
    [Export(typeof(IPlugin))]
    public class ProcessTreeProcessModelPlugin : IProcessModelPlugin
    {
        /// <summary>
        /// The name
        /// </summary>
        public string Name
        {
            get
            {
                return "Process tree";
            }
        }

        /// <summary>
        /// The type of the model that can be serialised
        /// </summary>
        public Type ModelType
        {
            get
            {
                return typeof(ProcessTree);
            }
        }

        /// <summary>
        /// The file extension that is used
        /// </summary>
        public string FileExtension
        {
            get
            {
                return ".pt";
            }
        }

        /// <summary>
        /// The file filter that is used for open and save dialogs
        /// </summary>
        public string FileFilter
        {
            get
            {
                return "Process tree (*.pt)|*.pt";
            }
        }


        /// <summary>
        /// Serialises the process model to a file with the given name
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="processModel"></param>
        public void Serialize(string filename, IProcessModel processModel)
        {
            Stream stream = null;
            try
            {
                // FileMode.Create truncates an existing file. If serialization fails midway, a
                // partial file stays behind.
                stream = File.Open(filename, FileMode.Create);
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                // Every object in the graph must be marked Serializable, or Serialize throws
                // SerializationException.
                binaryFormatter.Serialize(stream, processModel);
            }
            finally
            {
                if (stream != null)
                {
                    // Runs even when writing fails, so the file handle is released.
                    stream.Close();
                }
            }
        }

        /// <summary>
        /// Deserialises the process model from a file with the given name
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public IProcessModel Deserialize(string filename)
        {
            IProcessModel processModel;
            Stream stream = null;

            try
            {
                // FileMode.Open throws FileNotFoundException when the file does not exist.
                stream = File.Open(filename, FileMode.Open);
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                // Must be set before Deserialize so that every type named in the stream goes
                // through IsPermitted.
                binaryFormatter.Binder = new Binder();
                // Throws InvalidCastException if the root object is not an IProcessModel.
                processModel = (IProcessModel)binaryFormatter.Deserialize(stream);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }

            return processModel;
        }

        /// <summary>
        /// Lists all types that can be serialised (knowntypes)
        /// </summary>
        /// <returns></returns>
        public List<Type> GetSerializationTypes()
        {
            // Known types for DataContract serialization. A new node class must be added here, or
            // it cannot be serialized as a child.
            List<Type> types = new List<Type>();
            types.Add(typeof(ExclusiveChoiceNode));
            types.Add(typeof(LeafNode));
            types.Add(typeof(LoopNode));
            types.Add(typeof(ParallelNode));
            types.Add(typeof(ProcessTree));
            types.Add(typeof(SequenceNode));
            return types;
        }

        
    }
}
