/*
 * Exposes the converter to MEF composition as an IPlugin, declaring that it turns a ProcessTree
 * into a PetriNet.
 */
using System;
using System.ComponentModel.Composition;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.ProcessModel.PetriNet;
using PMCubeExplorer.ProcessModel.ProcessTree;

namespace PMCubeExplorer.ProcessModel.Converter.ProcessTreeToPetriNetConverter {
    [Export(typeof(IPlugin))]
    public class ProcessTreeToPetriNetConverterPlugin:IProcessModelConverterPlugin {
        public Type OriginalModelType { 
            get { return typeof(ProcessTree.ProcessTree); } 
        }

        public Type TargetModelType {
            get { return typeof(PetriNet.PetriNet); }
        }

        /// <summary>
        /// Returns a new converter on each call, so the working sets one conversion fills are not
        /// shared with other converters.
        /// </summary>
        public IConverter CreateConverter()
        {
            return new ProcessTreeToPetriNetConverter();
        }

        public string Name {
            get { return "Process tree to petri net converter plugin"; }
        }
    }
}
