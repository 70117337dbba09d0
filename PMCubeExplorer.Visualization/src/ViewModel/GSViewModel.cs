/*
 * Turns a model Graph into a GraphSharp graph of templated BaseNode vertices and BaseEdge edges,
 * and picks the layout algorithm and its parameters. Model nodes are split into vertices and
 * connector nodes. A vertex whose DiffStatus is Deleted hides its OldNode from the vertex set.
 * Each connector yields one edge for every source–target pair whose endpoints both became
 * vertices. The static GetRepresentation overloads build the visuals by instantiating each node's
 * RepresentationType as an ITemplateResolver and asking it for a template keyed by the diff-status
 * name. Edges fall back to a shared resource dictionary.
 */
using GraphSharp.Algorithms.Layout;
using GraphSharp.Algorithms.Layout.Simple.Hierarchical;
using PMCubeExplorer.GraphModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

using Settings = PMCubeExplorer.Visualization.Properties.Settings;
using PMCubeExplorer.Visualization.Properties;
using PMCubeExplorer.VisualizationV3.ViewModel;

namespace PMCubeExplorer.Visualization.ViewModel
{
    public class GSViewModel : INotifyPropertyChanged
    {
        private List<string> layoutAlgorithmTypes = new List<string>();

        /// <summary>
        /// The Sugiyama layout is set first and is replaced only when the finished graph turns out
        /// to be tiny.
        /// </summary>
        public GSViewModel(Graph tGraph)
        {
            SetSugiyamaLayout(tGraph);

            this.Graph = new GSGraph(allowParallelEdges: true);
            var vertices = new Dictionary<TGraphNode, BaseNode>();
            List<TGraphNode> oldVertices = new List<TGraphNode>();
            List<TGraphNode> vertexList = new List<TGraphNode>();

            
            // First pass: keep every non-connector node, and note the OldNode of each deleted one
            // so it can be dropped below.
            foreach (TGraphNode node in tGraph.GetAllNodes())
            {
                if(!node.IsEdge)
                {
                    if(node.DiffStatus.Equals(TGraphNode.DiffStates.Deleted))
                    {
                        oldVertices.Add(node.OldNode);
                    }

                    vertexList.Add(node);
                }
            }

            // Removes the previous versions of deleted nodes, so each deleted node is drawn once
            // and not beside its old counterpart. Remove drops only the first matching entry.
            foreach(TGraphNode node in oldVertices)
            {
                if(vertexList.Contains(node))
                {
                    vertexList.Remove(node);
                }
            }

            // The dictionary maps model nodes to their visuals so connectors can find their
            // endpoints. Adding the same model node twice would throw ArgumentException.
            foreach (TGraphNode node in vertexList)
            {
                BaseNode n = GetRepresentation(node);
                vertices.Add(node, n);
                this.Graph.AddVertex(n);
            }

            foreach (TGraphNode node in tGraph.GetAllNodes())
            {
                if (node.IsEdge)
                {
                    // Cross product of sources and targets. A connector with 2 sources and 3
                    // targets adds 6 edges, which is why parallel edges are allowed.
                    foreach (TGraphNode source in node.FollowEdges(false))//in-edges, n points to this node
                    {
                        foreach (TGraphNode target in node.FollowEdges(true))//out-edges, this node points to another node
                        {
                            BaseNode sourceNode;
                            BaseNode targetNode;
                            // Endpoints that were filtered out, such as replaced old nodes or
                            // other connectors, have no visual, so those pairs are skipped.
                            if (vertices.TryGetValue(source, out sourceNode) && vertices.TryGetValue(target, out targetNode))
                            {
                                BaseEdge edge = GetRepresentation(node, sourceNode, targetNode);
                                this.Graph.AddEdge(edge);
                            }
                        }
                    }
                }
            }

            // With 0, 1 or 2 vertices the layout switches to CompoundFDP. The Sugiyama parameters
            // set earlier stay in LayoutAlgorithmParameters.
            if (Graph.VertexCount <= 2)
            {
                SetCompoundFdpLayout();
            }
        }

        public List<string> LayoutAlgorithmTypes { get { return layoutAlgorithmTypes; } }

        private string layoutAlgorithmType;
        public string LayoutAlgorithmType
        {
            get { return layoutAlgorithmType; }
            set
            {
                layoutAlgorithmType = value;
                OnPropertyChanged("LayoutAlgorithmType");
            }
        }

        private ILayoutParameters _LayoutAlgorithmParameters;
        public ILayoutParameters LayoutAlgorithmParameters
        {
            get { return this._LayoutAlgorithmParameters; }
            set
            {
                this._LayoutAlgorithmParameters = value;
                this.OnPropertyChanged("LayoutAlgorithmParameters");
            }
        }

        private GSGraph graph;
        public GSGraph Graph
        {
            get { return this.graph; }
            set
            {
                this.graph = value;
                this.OnPropertyChanged("Graph");
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion INotifyPropertyChanged Members

        /// <summary>
        /// CreateInstance runs outside the try, so a missing or non-instantiable RepresentationType
        /// throws to the caller. Only a failed cast or a failing resolver call falls back, and it
        /// falls back to a bare BaseNode with no Node, caption or template.
        /// </summary>
        public static BaseNode GetRepresentation(TGraphNode node)
        {
            var ret = new BaseNode();
            ret.Initialize(node);

            object o = Activator.CreateInstance(node.RepresentationType);
            try
            {
                var templateResolver = (ITemplateResolver)o;
                string diffStatus = node.DiffStatus.ToString();
                ret.Template = templateResolver.Resolve(diffStatus);
                // Makes the node its own DataContext, so template bindings resolve against
                // Caption, IsHighlighted and Node directly.
                ret.DataContext = ret;
                if (ret != null)
                {
                    templateResolver.ApplyCustomProperties(ret);
                }
                return ret;
            }
            catch (Exception)
            {
                return new BaseNode();
            }
        }

        /// <summary>
        /// Edges with no RepresentationType, or whose resolver fails, get the default template
        /// instead. Here CreateInstance errors also propagate.
        /// </summary>
        public static BaseEdge GetRepresentation(TGraphNode node, BaseNode source, BaseNode target)
        {
            BaseEdge ret = new BaseEdge(source, target);
            ret.Node = node;
            if (node.RepresentationType == null)
            {
                return CreateDefaultEdge(source, target, node);
            }

            object o = Activator.CreateInstance(node.RepresentationType);
            try
            {
                var templateResolver = (ITemplateResolver)o;
                var diffString = node.DiffStatus.ToString();
                ret.Template = templateResolver.Resolve(diffString);
                return ret;
            }
            catch (Exception)
            {
                return CreateDefaultEdge(source, target, node);
            }
        }

        /// <summary>
        /// Loads the dictionary on every call and looks up the template under the diff-status name.
        /// A missing key or a non-template entry leaves Template null. The returned edge has only
        /// Template set.
        /// </summary>
        private static BaseEdge CreateDefaultEdge(BaseNode source, BaseNode target, TGraphNode connectorNode)
        {
            var ret = new BaseEdge(source, target);

            const string path = "ViewModel/DefaultEdge.xaml";
            var uri = UriHelper.GetUriForLocalResource(path);
            var resources = new ResourceDictionary { Source = uri };
            ret.Template = resources[connectorNode.DiffStatus.ToString()] as System.Windows.Controls.ControlTemplate;

            return ret;
        }

        /// <summary>
        /// Uses the user-scoped fallback margins (50 and 50 by default) unless the graph's Data
        /// supplies integer strings. With Data[LayoutMarginX] = "80" the vertex distance becomes
        /// 80. A value of "abc" keeps 50. Only FormatException is caught, so an out-of-range number
        /// throws OverflowException.
        /// </summary>
        private void SetSugiyamaLayout(Graph tGraph)
        {
            LayoutAlgorithmType = "EfficientSugiyama";
            var parameters = new EfficientSugiyamaLayoutParameters();
            double layerDistance = Settings.Default.LayoutMarginYFallback;
            double vertexDistance = Settings.Default.LayoutMarginXFallback;
            if(tGraph.Data != null)
            {
                int res;
                if(tGraph.Data.ContainsKey(Keys.Graph_LayoutMarginX))
                {
                    try
                    {
                        res = int.Parse(tGraph.Data[Keys.Graph_LayoutMarginX]);
                        vertexDistance = res;
                    }
                    catch(FormatException)
                    { }
                }

                if (tGraph.Data.ContainsKey(Keys.Graph_LayoutMarginY))
                {
                    try
                    {
                        res = int.Parse(tGraph.Data[Keys.Graph_LayoutMarginY]);
                        layerDistance = res;
                    }
                    catch (FormatException)
                    { }
                }
            }
            // The Y margin sets the spacing between layers and the X margin sets the spacing
            // between vertices within a layer.
            parameters.LayerDistance = layerDistance;
            parameters.VertexDistance = vertexDistance;
            LayoutAlgorithmParameters = parameters;
        }

        private void SetCompoundFdpLayout()
        {
            LayoutAlgorithmType = "CompoundFDP";
        }
    }
}
