/*
 * Specializes GraphSharp's GraphLayout control for BaseNode, BaseEdge and GSGraph.
 */
using System.Windows;
using GraphSharp.Algorithms.Layout;
using GraphSharp.Controls;
using PMCubeExplorer.GraphModel;
using QuikGraph;


namespace PMCubeExplorer.VisualizationV3.ViewModel
{
    public class GSLayout : GraphLayout<BaseNode, BaseEdge, GSGraph>
    {
    }
}
