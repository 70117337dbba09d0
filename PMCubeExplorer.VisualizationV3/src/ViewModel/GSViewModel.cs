/*
 * Turns a process graph into a GraphSharp-ready GSGraph. It exposes the graph, the layout
 * algorithm name, the layout parameters and the source model type as change-notifying properties
 * for binding. The constructor first creates one visual node per non-edge process node through
 * that node's RepresentationType. It leaves out any node that a deleted node names as its OldNode.
 * It then walks the edge nodes and adds one visual edge per target and source pair whose ends both
 * became visuals. Nodes and Edges read straight through to Graph.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GraphSharp.Algorithms.Layout;
using GraphSharp.Controls;
using PMCubeExplorer.GraphModel;
using QuikGraph;
using System.ComponentModel;
using PMCubeExplorer.VisualizationV3.Style;


namespace PMCubeExplorer.VisualizationV3.ViewModel
{
    public class GSViewModel : INotifyPropertyChanged
    {
        #region Attributes

        private GSGraph _Graph;
        private string _LayoutAlgorithmType;
        private ILayoutParameters _LayoutParameters;
        private Type _OriginalViewModelType;

        #endregion

        #region Getters & Setters

        public GSGraph Graph
        {
            get
            {
                return _Graph;
            }
            set
            {
                _Graph = value;
                OnPropertyChanged("Graph");
            }
        }

        public string LayoutAlgorithmType
        {
            get
            {
                return _LayoutAlgorithmType;
            }
            set
            {
                _LayoutAlgorithmType = value;
                OnPropertyChanged("LayoutAlgorithmType");
            }
        }

        public ILayoutParameters LayoutParameters
        {
            get
            {
                return _LayoutParameters;
            }
            set
            {
                _LayoutParameters = value;
                OnPropertyChanged("LayoutParameters");
            }
        }

        public Type OriginalViewModelType
        {
            get
            {
                return _OriginalViewModelType;
            }
            private set
            {
                _OriginalViewModelType = value;
                OnPropertyChanged("OriginalViewModelType");
            }
        }

        #endregion


        public System.Collections.Generic.IEnumerable<BaseNode> Nodes
        {
            get
            {
                return Graph.Vertices;
            }
        }

        public System.Collections.Generic.IEnumerable<BaseEdge> Edges
        {
            get
            {
                return Graph.Edges;
            }
        }


        /// <summary>
        /// Generates a visualization model based on the given graph structure (derived from the given process model)
        /// </summary>
        /// <param name="tGraph"></param>
        public GSViewModel(Graph tGraph)
        {
            // Parallel edges are allowed, so two edge nodes joining the same pair each yield their
            // own visual edge.
            Graph = new GSGraph(true);

            // Store original model type
            OriginalViewModelType = tGraph.OriginalProcessModelType;

            // Generate visual nodes
            Dictionary<TGraphNode, BaseNode> GraphNodeLookUp = new Dictionary<TGraphNode, BaseNode>();

            List<TGraphNode> deletedNodes = new List<TGraphNode>();
            List<TGraphNode> processedNodes = new List<TGraphNode>();

            foreach (var tGraphNode in tGraph.GetAllNodes())
            {
                if (!tGraphNode.IsEdge)
                {
                    // The node collected is the deleted node's OldNode, not the deleted node
                    // itself; the deleted node still gets a visual.
                    if (tGraphNode.DiffStatus.Equals(TGraphNode.DiffStates.Deleted))
                    {
                        deletedNodes.Add(tGraphNode.OldNode);
                    }

                    processedNodes.Add(tGraphNode);
                }
            }

            // Removal relies on TGraphNode equality, and List.Remove drops only the first match.
            foreach (TGraphNode deletedNode in deletedNodes)
            {
                if (processedNodes.Contains(deletedNode))
                {
                    processedNodes.Remove(deletedNode);
                }
            }

            foreach (var tGraphNode in processedNodes)
            {
                var node = GetRepresentation(tGraphNode);

                // Dictionary.Add throws on a duplicate key, so the same process node must not
                // appear twice in processedNodes.
                GraphNodeLookUp.Add(tGraphNode, node);

                Graph.AddVertex(node);
            }

            // Generate visual edges
            foreach (var tGraphNode in tGraph.GetAllNodes())
            {
                if (tGraphNode.IsEdge)
                {
                    // The result is a cross product: an edge node with 2 sources and 3 targets
                    // produces 6 visual edges.
                    foreach (TGraphNode targetNode in tGraphNode.FollowEdges(true))
                    {
                        foreach (TGraphNode sourceNode in tGraphNode.FollowEdges(false))
                        {
                            BaseNode target, source;

                            // Pairs with an end that has no visual, such as an OldNode removed
                            // above, are skipped silently.
                            if (GraphNodeLookUp.TryGetValue(targetNode, out target) && GraphNodeLookUp.TryGetValue(sourceNode, out source))
                            {
                                var edge = GetRepresentation(tGraphNode, source, target);

                                Graph.AddEdge(edge);
                            }
                        }
                    }
                }
            }


        }

        /// <summary>
        /// Converts a single graph node to its representation
        /// </summary>
        /// <param name="tGraphNode"></param>
        /// <param name="source"></param>
        /// <param name="target"></param>
        /// <returns></returns>
        private BaseEdge GetRepresentation(TGraphNode tGraphNode, BaseNode source, BaseNode target)
        {
            // Each edge gets its template from ResolveTemplate, which loads the dictionary again
            // on every call.
            return new BaseEdge(source, target)
            {
                Node = tGraphNode,
                Template = ResolveTemplate()
            };
        }

        private System.Windows.Controls.ControlTemplate ResolveTemplate()
        {
            // The pack URI is built from the assembly calling UriHelper, which is this one, so the
            // XAML must be compiled into this assembly.
            var uri = UriHelper.GetUriForLocalResource("ViewModel/DefaultEdge.xaml");

            var resDic = new ResourceDictionary() { Source = uri };

            // The as cast yields null if the entry is missing or is not a ControlTemplate.
            var res = resDic["DefaultEdge"] as System.Windows.Controls.ControlTemplate;

            return res;
        }

        /// <summary>
        /// Converts a single graph node to its representation
        /// </summary>
        /// <param name="tGraphNode"></param>
        /// <returns></returns>
        private BaseNode GetRepresentation(TGraphNode tGraphNode)
        {
            // RepresentationType needs a public parameterless constructor and must derive from
            // BaseNode; otherwise CreateInstance or the cast below throws.
            object nodeObject = Activator.CreateInstance(tGraphNode.RepresentationType);

            BaseNode baseNode = (BaseNode)nodeObject;

            // Initialize links the visual to its process node and takes the caption from the
            // node's identifier.
            baseNode.Initialize(tGraphNode);

            return baseNode;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copying the handler first keeps a concurrent unsubscribe from making it null between
            // the check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
