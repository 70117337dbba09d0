using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace PMCubeExplorer.Database
{
    public interface IDatabaseSettings : ISerializable
    {
        /// <summary>
        /// the name of the settings
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// The plugin type these settings belong to.
        /// </summary>
        Type PluginType { get; }
    }
}
