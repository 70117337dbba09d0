/*
 * Registers the causal net model as a MEF plugin and stores such models in files with
 * BinaryFormatter. Callers read its name, extension and dialog filter, then use Serialize to write
 * a model and Deserialize to read one back through the shared Binder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.ComponentModel.Composition;
using PMCubeExplorer.Commons;
using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.ProcessModel.CausalNet
{
    /// <summary>
    /// Plugin class for the Causal net model.
    /// </summary>
    [Export(typeof(IPlugin))]
    public class CausalNetProcessModelPlugin : IProcessModelPlugin
    {
        #region IPlugin Members

        public string Name
        {
            get { return "Causal net"; }
        }

        public Type ModelType {
            get { return typeof(CausalNet); }
        }

        public string FileExtension
        {
            get { return ".cn"; }
        }

        public string FileFilter
        {
            // Uses the file dialog filter form, a description and a pattern separated by a bar,
            // matching the extension above.
            get { return "CausalNet net (*.cn)|*.cn"; }
        }

        public void Serialize(string filename, IProcessModel processModel)
        {
            Stream targetStream = null;
            try
            {
                // FileMode.Create overwrites an existing file; if opening throws, the stream stays
                // null and the finally block skips closing it.
                targetStream = File.Open(filename, FileMode.Create);
                BinaryFormatter serializer = new BinaryFormatter();
                serializer.Serialize(targetStream, processModel);
            }
            finally
            {
                if (targetStream != null)
                {
                    targetStream.Close();
                }
            }
        }

        public IProcessModel Deserialize(string filename)
        {
            Stream sourceStream = null;
            try
            {
                sourceStream = File.Open(filename, FileMode.Open);
                BinaryFormatter serializer = new BinaryFormatter();
                // The Binder resolves each stored type name and throws SerializationException when
                // it cannot be loaded.
                serializer.Binder = new PMCubeExplorer.Commons.Binder();
                return (IProcessModel)serializer.Deserialize(sourceStream);
            }
            finally
            {
                if (sourceStream != null)
                {
                    sourceStream.Close();
                }
            }
        }

        #endregion

        #region IPlugin Members


        public List<Type> GetSerializationTypes()
        {
            List<Type> ret = new List<Type>();

            // Each call builds a new list holding only the causal net type.
            ret.Add(typeof(CausalNet));

            return ret;
        }

        #endregion
    }
}
