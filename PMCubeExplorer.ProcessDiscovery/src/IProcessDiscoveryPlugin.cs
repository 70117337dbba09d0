using PMCubeExplorer.Metadata;
using System;
using System.Collections.Generic;
using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.ProcessDiscovery
{
    /// <summary>
    /// Interfaccia implemnetata dai plugin caricati in questo package che sono capaci di eseguire
    /// process mining.
    /// Ciascun plugin non e' altro che un fabbricatore di oggetti di tipo IMiner.
    /// </summary>
    public interface IProcessDiscoveryPlugin : IPlugin
    {
        /// <summary>
        /// File dialog filter for that plug-in's saved settings.
        /// </summary>
        string SettingsFileFilter { get; }

        /// <summary>
        /// Concrete AbstractMinerSettings subclass that this plug-in expects.
        /// </summary>
        Type SettingsType { get; }

        /// <summary>
        /// Extra types needed to serialize the settings.
        /// </summary>
        List<Type> SerializationTypes { get; }

        /// <summary>
        /// Construisce un'istanza dell'oggetto in grado di eseguire process discovery
        /// </summary>
        IMiner CreateInstance(AbstractMinerSettings settings);

        /// <summary>
        /// Builds an editor for settings, given the known labels of each attribute.
        /// </summary>
        IMinerConfigurator GetConfigurator(Dictionary<IAttribute, IEnumerable<String>> labelCatalog);
    }
}
