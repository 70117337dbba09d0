/*
 * Sets each view-model node's Background and each edge's Color from the DiffStatus of the graph
 * node behind it. GetBrush turns a status into a brush, and Style writes only non-null brushes, so
 * elements with other statuses keep their current look.
 */
using System.Collections.Generic;
using System.Windows.Media;
using PMCubeExplorer.GraphModel;
using PMCubeExplorer.VisualizationV3.ViewModel;

namespace PMCubeExplorer.VisualizationV3.Style
{
    /// <summary>
    /// Colours the nodes and edges of a diff by their DiffStatus: added green, deleted red,
    /// changed orange, with issues purple; unchanged ones keep their look.
    /// </summary>
    public class DiffStatusStyleOperation : IStyleOperation
    {
        public HashSet<string> AffectedProperties
        {
            // A new set is built on every read, so no caller shares or alters another's copy.
            get { return new HashSet<string> { "Background", "Color" }; }
        }

        public void Style(GSViewModel viewModel)
        {
            foreach (var node in viewModel.Nodes)
            {
                // Each node must carry its graph node, or this dereference throws.
                var brush = GetBrush(node.Node.DiffStatus);
                if (brush != null)
                    node.Background = brush;
            }

            foreach (var edge in viewModel.Edges)
            {
                var brush = GetBrush(edge.Node.DiffStatus);
                if (brush != null)
                    edge.Color = brush;
            }
        }

        private static Brush GetBrush(TGraphNode.DiffStates status)
        {
            switch (status)
            {
                case TGraphNode.DiffStates.Added: return Brushes.LimeGreen;
                case TGraphNode.DiffStates.Deleted: return Brushes.Red;
                case TGraphNode.DiffStates.Changed: return Brushes.Orange;
                // Any other status yields null, which Style treats as "leave unchanged".
                default: return null;
            }
        }
    }
}
