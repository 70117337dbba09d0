// Stand-in for the Graph# graph layout library (GraphSharp), which no package registry serves:
// its layout parameters. The layout work is handed on to the served GraphShape package, so these
// are GraphShape's parameters under Graph#'s names.
using GraphShape.Algorithms.Layout;

namespace GraphSharp.Algorithms.Layout
{
    public interface ILayoutParameters : GraphShape.Algorithms.Layout.ILayoutParameters
    {
    }
}

namespace GraphSharp.Algorithms.Layout.Simple.Hierarchical
{
    /// <summary>Parameters of the layered (Sugiyama) layout.</summary>
    public class EfficientSugiyamaLayoutParameters : SugiyamaLayoutParameters, GraphSharp.Algorithms.Layout.ILayoutParameters
    {
        /// <summary>Distance between two layers.</summary>
        public double LayerDistance
        {
            get { return LayerGap; }
            set { LayerGap = value; }
        }

        /// <summary>Distance between two vertices of a layer.</summary>
        public double VertexDistance
        {
            get { return SliceGap; }
            set { SliceGap = value; }
        }
    }
}
