/*
 * Registers the process map as a view-model plugin through a MEF export of IPlugin. The plugin
 * supplies a display name, a settings control, the process model type it handles, and GraphSharp
 * layout choices. Saving and reloading go to the shared ProcessMap settings singleton, the same
 * one the layout parameters read from.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using GraphSharp.Algorithms.Layout;
using GraphSharp.Algorithms.Layout.Simple.Hierarchical;
using PMCubeExplorer.VisualizationV3.ViewModel;

using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.Visualization.ViewModel.ProcessMap
{
    [Export(typeof (IPlugin))]
    public class ProcessMapViewModelPlugin : IViewModelPlugin
    {
        #region Properties

        public string Name
        {
            get { return "Process map"; }
        }

        public UserControl SettingsControl
        {
            // A new settings control is built on every read.
            get { return new settingsProcessMap(); }
        }

        public Type ProcessModelType
        {
            get { return typeof(PMCubeExplorer.ProcessModel.ProcessMap.ProcessMap); }
        }

        #endregion

        #region Methods

        public void SaveSettings()
        {
            Properties.ProcessMap.Default.Save();
        }

        public void ReloadSettings()
        {
            Properties.ProcessMap.Default.Reload();
        }

        /// <summary>
        /// Process maps are laid out in layers, spaced by the layout margins of the settings.
        /// </summary>
        public string GetAlgorithmType(int numberOfNodes)
        {
            // numberOfNodes is ignored, so every map gets the same algorithm.
            return LayoutAlgorithmTypes.EfficientSugiyama;
        }

        public ILayoutParameters GetLayoutParameters(string algorithmType)
        {
            // algorithmType is ignored. Spacing comes from the current LayoutMarginX and
            // LayoutMarginY settings, 50 each by default.
            return new EfficientSugiyamaLayoutParameters
            {
                VertexDistance = Properties.ProcessMap.Default.LayoutMarginX,
                LayerDistance = Properties.ProcessMap.Default.LayoutMarginY
            };
        }
        #endregion
    }
}
