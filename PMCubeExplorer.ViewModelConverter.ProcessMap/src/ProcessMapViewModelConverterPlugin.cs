using System;
using PMCubeExplorer.GraphModel;
using Model = PMCubeExplorer.ProcessModel.ProcessMap;
using Translation = PMCubeExplorer.Visualization.ViewModel.ProcessMap;
using System.ComponentModel.Composition;
using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.ViewModelConverter.ProcessMap
{
    /// <summary>
    /// Exports a plugin for the process map view model converter
    /// </summary>
    [Export(typeof(IPlugin))]
    public class ProcessMapViewModelConverterPlugin : IViewModelConverterPlugin
    {
        /// <summary>
        /// See <see cref="PMCubeExplorer.ViewModelConverter.IViewModelConverterPlugin.ModelType"/>
        /// </summary>
        public Type ModelType
        {
            // Process map models are routed to this plugin by this type.
            get { return typeof(Model.ProcessMap); }
        }

        /// <summary>
        /// See <see cref="PMCubeExplorer.ViewModelConverter.IViewModelConverterPlugin.CreateConverter(String)"/>
        /// </summary>
        /// <param name="style"></param>
        /// <returns></returns>
        public IProcessModelConverter CreateConverter(string style = "")
        {
            // The style argument is ignored; the older converter is always returned.
            return new ProcessMapConverter();
        }

        /// <summary>
        /// See <see cref="PMCubeExplorer.ViewModelConverter.IViewModelConverterPlugin.CreateAnnotater()"/>
        /// </summary>
        /// <returns></returns>
        public IAnnotater CreateAnnotater()
        {
            // The annotater does nothing, so conformance results leave the graph unchanged.
            return new ProcessMapAnnotater();
        }

        /// <summary>
        /// Gives the newer view style, which adds frequency data to activities, clusters and edges.
        /// </summary>
        public IProcessModelConverter CreateConverterV3()
        {
            return new ProcessMapV3Converter();
        }

        /// <summary>
        /// See <see cref="PMCubeExplorer.ViewModelConverter.IViewModelConverterPlugin.Name"/>
        /// </summary>
        public string Name
        {
            // Display name of the plugin, returned as a fixed string.
            get { return "Process Map View Model Converter"; }
        }
    }
}
