/*
 * Defines three public static string group names, Metrics, Interactions and Differences, under
 * which style operations are grouped.
 */
using System.Windows;
using PMCubeExplorer.GraphModel;

namespace PMCubeExplorer.VisualizationV3.Style
{
    public static class StyleOperationGroups
    {
        #region [Groups]

        public static string Metrics = "Metrics";
        public static string Interactions = "Interactions";
        public static string DiffStatus = "Differences";

        #endregion
    }
}
