/*
 * Exported through MEF as a plugin that pairs the change-tree model type with its converter and
 * annotator, creating a fresh instance on each request.
 */
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.GraphModel;
using PMCubeExplorer.ViewModelConverter;
using System;
using System.ComponentModel.Composition;

namespace PMCubeExplorer.ViewModelConverter.ChangeTree
{
    [Export(typeof(IPlugin))]
    public class ChangeTreeViewModelConverterPlugin : IViewModelConverterPlugin
    {
        public Type ModelType
        {
            get { return typeof(PMCubeExplorer.ProcessModel.ChangeTree.ChangeTree); }
        }

        /// <summary>
        /// The style argument is not consulted; every call returns a new converter.
        /// </summary>
        public IProcessModelConverter CreateConverter(string style = "")
        {
            return new ChangeTreeConverter();
        }

        public IAnnotater CreateAnnotater()
        {
            return new ChangeTreeAnnotator();
        }

        public IProcessModelConverter CreateConverterV3()
        {
            // This plugin offers no V3 converter, so callers must use CreateConverter.
            throw new System.NotSupportedException();
        }

        public string Name
        {
            get
            {
                return "Change Tree View Model Converter";
            }
        }
    }
}
