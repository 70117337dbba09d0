/*
 * Registers the Petri net converter and annotater as a plugin bound to the PetriNet model type. A
 * new converter or annotater is created on each request.
 */
using PMCubeExplorer.ProcessModel.PetriNet;
using PMCubeExplorer.GraphModel;
using PMCubeExplorer.ViewModelConverter;
using System;
using System.ComponentModel.Composition;
using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.ViewModelConverter.PetriNet
{
    /// <summary>
    /// The MEF export lets composition discover this class as an IPlugin.
    /// </summary>
    [Export(typeof(IPlugin))]
    public class PetriNetViewModelConverterPlugin : IViewModelConverterPlugin
    {
        public Type ModelType
        {
            get
            {
                return typeof(PMCubeExplorer.ProcessModel.PetriNet.PetriNet);
            }
        }

        /// <summary>
        /// The style argument is not read, so every style returns the same kind of converter.
        /// </summary>
        public IProcessModelConverter CreateConverter(string style = "")
        {
            return new PetriNetConverter();
        }

        public IAnnotater CreateAnnotater()
        {
            return new PetriNetAnnotater();
        }

        public IProcessModelConverter CreateConverterV3()
        {
            throw new NotImplementedException();
        }

        public string Name
        {
            get { return "Petri Net View Model Converter"; }
        }
    }
}
