/*
 * A MEF-exported plug-in that converts merged transition systems only for the VisualizationV3
 * graph view. CreateConverter and CreateAnnotater always throw NotSupportedException.
 * CreateConverterV3 returns a new MergedATSV3Converter on each call.
 */
using System;
using System.ComponentModel.Composition;
using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.ViewModelConverter.MergedATS
{
    /// <summary>
    /// Converts the result of a log diff, a merged transition system, for the graph view.
    /// </summary>
    [Export(typeof(IPlugin))]
    public class MergedATSViewModelConverterPlugin : IViewModelConverterPlugin
    {
        public Type ModelType
        {
            get { return typeof(PMCubeExplorer.ProcessModel.MergedATS.MergedATS); }
        }

        /// <summary>
        /// The style argument is ignored. Every call throws, so callers must use CreateConverterV3
        /// for this model type.
        /// </summary>
        public IProcessModelConverter CreateConverter(string style = "")
        {
            throw new NotSupportedException();
        }

        public IAnnotater CreateAnnotater()
        {
            throw new NotSupportedException();
        }

        public IProcessModelConverter CreateConverterV3()
        {
            return new MergedATSV3Converter();
        }

        public string Name
        {
            get { return "Merged Transition System View Model Converter"; }
        }
    }
}
