/*
 * Registers ChangeTree with the host as a process model type, under a display name, the ".ct"
 * extension and a file-dialog filter. It saves and loads models as binary-formatted object graphs
 * in single files.
 */
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.DataSelection;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace PMCubeExplorer.ProcessModel.ChangeTree
{
    /// <summary>
    /// The MEF export under IPlugin lets the host find this class.
    /// </summary>
    [Export(typeof(IPlugin))]
    public class ChangeTreePlugin : IProcessModelPlugin, IPlugin
    {
        public string Name
        {
            get { return "Change Tree"; }
        }

        public Type ModelType
        {
            get { return typeof(ChangeTree); }
        }

        public string FileExtension
        {
            get { return ".ct"; }
        }

        public string FileFilter
        {
            get { return "Change tree (*.ct)|*.ct"; }
        }

        /// <summary>
        /// FileMode.Create overwrites an existing file. The using block closes the stream even if
        /// serialization throws.
        /// </summary>
        public void Serialize(string filename, IProcessModel processModel)
        {
            using (Stream stream = File.Open(filename, FileMode.Create))
            {
                new BinaryFormatter().Serialize(stream, processModel);
            }
        }

        /// <summary>
        /// FileMode.Open throws if the file is missing. The cast throws if the stored object is not
        /// an IProcessModel.
        /// </summary>
        public IProcessModel Deserialize(string filename)
        {
            using (Stream stream = File.Open(filename, FileMode.Open))
            {
                return (IProcessModel)new BinaryFormatter().Deserialize(stream);
            }
        }

        /// <summary>
        /// Builds a new list on each call, holding only ChangeTree.
        /// </summary>
        public List<Type> GetSerializationTypes()
        {
            var types = new List<Type>();
            types.Add(typeof(ChangeTree));
            
            return types;
        }
    }
}
