/*
 * Plugin exported through MEF that reports ProcessTree as its model type and creates the
 * converters and the annotater for it. "bpmnStyle" yields the BPMN-style converter; any other
 * style, including the default "treeStyle", yields the tree converter. Each call creates a new
 * instance.
 */
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.GraphModel;
using PMCubeExplorer.ProcessModel.ProcessTree;
using System;
using System.ComponentModel.Composition;

namespace PMCubeExplorer.ViewModelConverter.ProcessTree
{
    [Export(typeof(IPlugin))]
    public class ProcessTreeViewModelConverterPlugin : IViewModelConverterPlugin, IPlugin
    {
        public Type ModelType
        {
            get
            {
                return typeof(PMCubeExplorer.ProcessModel.ProcessTree.ProcessTree);
            }
        }

        public IProcessModelConverter CreateConverter(string style = "treeStyle")
        {
            if (style == "bpmnStyle")
            {
                return new ProcessTreeBpmnStyleConverter();
            }
            return new ProcessTreeConverter();
        }

        public IAnnotater CreateAnnotater()
        {
            return new ProcessTreeAnnotater();
        }

        /// <summary>
        /// This form of converter creation is not supported here and always throws
        /// NotSupportedException.
        /// </summary>
        public IProcessModelConverter CreateConverterV3()
        {
            throw new NotSupportedException();
        }

        public string Name
        {
            get
            {
                return "Process Tree View Model Converter";
            }
        }
    }
}
