/*
 * QuikGraph bidirectional graph with BaseNode visuals as vertices and BaseEdge visuals as edges.
 * Its constructors only forward the parallel-edge and vertex-capacity options to the base.
 */
using System;
using System.Windows;
using GraphSharp.Algorithms.Layout;
using GraphSharp.Controls;
using PMCubeExplorer.GraphModel;
using QuikGraph;

namespace PMCubeExplorer.VisualizationV3.ViewModel
{
    public class GSGraph : BidirectionalGraph<BaseNode, BaseEdge>
    {

        public GSGraph() : base() { }

        public GSGraph(Boolean allowParallelEdges) : base(allowParallelEdges) { }
        
        public GSGraph(Boolean allowParallelEdges, Int32 vertexCapacity) : base(allowParallelEdges, vertexCapacity) { }
    }
}
