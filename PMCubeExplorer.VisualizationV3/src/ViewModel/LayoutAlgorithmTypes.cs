/*
 * Two layout algorithm names, given as strings, for string-typed layout selection.
 */
using System;

namespace PMCubeExplorer.VisualizationV3.ViewModel
{
    public static class LayoutAlgorithmTypes
    {
        public static readonly String EfficientSugiyama = "EfficientSugiyama";
        public static readonly String CompoundFDP = "CompoundFDP";
    }
}
