using System;
using System.Collections.Generic;
using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.ProcessModel
{
    public interface IProcessModelPlugin
        : IPlugin
    {
        Type ModelType { get; }

        string FileExtension { get; }

        string FileFilter { get; }

        /// <summary>
        /// Writes the model to the file, and reads a model back from such a file.
        /// </summary>
        void Serialize(string filename, IProcessModel processModel);

        IProcessModel Deserialize(string filename);

        /// <summary>
        /// Known types the serializer needs to read and write this plugin's models.
        /// </summary>
        List<Type> GetSerializationTypes();
    }
}
