using GraphSharp.Algorithms.Layout;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.GraphModel;
using System;
using System.Windows.Controls;

namespace PMCubeExplorer.VisualizationV3.ViewModel
{
    /// <summary>
    /// Supplies a settings control and graph layout choices for one process model type.
    /// </summary>
    public interface IViewModelPlugin : IPlugin
    {
        /// <summary>
        /// Settings UI for this plugin. SaveSettings and ReloadSettings act on the plugin's
        /// settings.
        /// </summary>
        UserControl SettingsControl { get; }

        void SaveSettings();

        void ReloadSettings();

        /// <summary>
        /// Gets the allowed Type of TGraphModel.AllBaseObjects
        /// </summary>
        Type ProcessModelType { get;  }

        /// <summary>
        /// Returns the full name of the GraphSharp layout algorithm,
        /// that may be used for the given number of graph nodes.
        /// A return valaue of NULL is allowed to indicated that the 
        /// default algorithm should be employed.
        /// If an algorithm is returned that requires layout parameters,
        /// then a non-null value for Get<algorithm>LayoutParameters must be returned.
        /// </summary>
        /// <returns>The name of the algorithm, NULL for the default algorithm.</returns>
        String GetAlgorithmType(int numberOfNodes);

        /// <summary>
        /// Get the ILayoutParameters to use for the given graph layout algorithm. 
        /// If NULL is returned, then this method was not overwritten and the
        /// default algorithm parameters will be used, otherwise ILayoutParameters may 
        /// also be NULL for a plugin to tell that default parameters should be kept.
        /// </summary>
        /// <param name="algorithmType">Use this default algorithm to customize and return. 
        /// NULL is a valid argument.</param>
        ILayoutParameters GetLayoutParameters(String algorithmType);
    }
}
