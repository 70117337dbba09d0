using System;
using System.Collections.Generic;
using System.Linq;
using PMCubeExplorer.ProcessModel.ProcessMap;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.GraphModel;
using Model = PMCubeExplorer.ProcessModel.ProcessMap;
using Translation = PMCubeExplorer.VisualizationV3.ViewModel.ProcessMap;
using TVM = PMCubeExplorer.VisualizationV3.ViewModel;
using ViewModel = PMCubeExplorer.Visualization.ViewModel.ProcessMap;
using MVM = PMCubeExplorer.Visualization.ViewModel;
using PMCubeExplorer.Visualization.ViewModel.ProcessMap;
using PMCubeExplorer.DataSelection;
using System.Windows;

namespace PMCubeExplorer.ViewModelConverter.ProcessMap
{
    /// <summary>
    /// converter for process map models
    /// </summary>
    public class ProcessMapV3Converter : IProcessModelConverter
    {
        /// <summary>
        /// list of all graph node of the process model graph hierarchy
        /// </summary>
        private List<TGraphNode> Nodes { get; set; }

        /// <summary>
        /// list of all graph edges of the process model graph hierarchy
        /// </summary>
        private List<Tuple<TGraphNode, TGraphNode>> Edges { get; set; }

        /// <summary>
        /// <see cref="PMCubeExplorer.ViewModelConverter.IProcessModelConverter.ConvertToGraph(IProcessModel, Dictionary{object,TGraphNode})"/>
        /// </summary>
        /// <param name="processModel"></param>
        /// <returns></returns>
        public PMCubeExplorer.GraphModel.Graph ConvertToGraph(
            PMCubeExplorer.ProcessModel.IProcessModel processModel, 
            Dictionary<object, TGraphNode> mapping)
        {
            //cast to process map model
            Model.ProcessMap processMap;
            // A model that is not a process map fails here, before the node and edge lists are
            // reset, so a previous result stays untouched.
            if ((processMap = processModel as Model.ProcessMap) == null)
            {
                throw new ArgumentException("expected process map: ", "processModel");
            }

            //Init node, edge list
            this.Init();

            //Conver activities, clusters, edges
            this.ConvertActivities(mapping, processMap);
            // Clusters must be mapped before edges, because an edge may start or end at a cluster
            // and ConvertEdges looks both ends up in the mapping.
            this.ConvertClusters(mapping, processMap);
            // Edges go last: an edge whose From or To was never mapped throws KeyNotFoundException
            // from the dictionary lookup.
            this.ConvertEdges(mapping, processMap);

            // Only the first start node is used; the graph keeps a null start node when the map
            // has none or when that node has no mapping entry.
            TGraphNode startNode = null;
            if (processMap.StartNodes.Any())
            {
                var start = processMap.StartNodes.First();
                if (mapping.ContainsKey(start))
                {
                    startNode = mapping[start];
                }
            }

            // This view style attaches no layout margins, so the graph data stays empty.
            Dictionary<string,string> data = new Dictionary<string,string>();

            //return graph
            return new Graph(string.Empty, this.Nodes, this.Edges, startNode, processModel.GetType()) { Data = data };
        }

        /// <summary>
        /// converts all edges of 'processMap' and creates the graph hierarchy for that edges
        /// </summary>
        /// <param name="mapping">edge-to-graph and reverse mapping</param>
        /// <param name="processMap">further data</param>
        private void ConvertEdges(Dictionary<object, TGraphNode> mapping, Model.ProcessMap processMap)
        {
            // Each process edge becomes a node of its own, linked by two graph edges, so the edge
            // can carry statistics like any other node.
            foreach (Model.Edge processModelEdge in processMap.Edges)
            {
                //get mapping information
                TGraphNode from = mapping[processModelEdge.From];
                // The identifier joins both end identifiers, e.g. "A->B"; two edges between the
                // same ends get equal identifiers.
                TGraphNode to = mapping[processModelEdge.To];

                //create graph node
                var node = new TGraphNode(from.Identifier + "->" + to.Identifier, "Edge");
                node.IsEdge = true;
                node.RepresentationType = typeof(PMCubeExplorer.VisualizationV3.ViewModel.BaseEdge);

                //the following data is attached to the graphical representation
                ConvertProcessModelProperties(processModelEdge,node,processMap);

                //add to graph
                this.Nodes.Add(node);
                // Adding the same edge object twice throws ArgumentException, since the mapping
                // keys must be unique.
                mapping.Add(processModelEdge, node);

                //connect nodes (so we need two graph edges)
                this.Edges.Add(new Tuple<TGraphNode, TGraphNode>(from, node));
                // Order matters: the first tuple runs from source to edge node, the second from
                // edge node to target, which keeps the direction of the transition.
                this.Edges.Add(new Tuple<TGraphNode, TGraphNode>(node, to));
            }
        }

        /// <summary>
        /// attach the data used for the graphical representation
        /// </summary>
        /// <param name="edge">edge of process model</param>
        /// <param name="edgeNode">mapped node</param>
        private static void ConvertProcessModelProperties(Model.Edge edge, TGraphNode edgeNode,Model.ProcessMap processMap)
        {
            // Data.Add throws if a key is already present, so each key must be set only once per
            // node.
            edgeNode.Data.Add(TVM.Keys.Significance, edge.Significance);
            edgeNode.Data.Add(TVM.Keys.Correlation, edge.Correlation);

            edgeNode.Data.Add(TVM.Keys.Frequency, edge.Frequency);
            // Duration values are always attached; this flag alone decides whether the view shows
            // them.
            edgeNode.Data.Add(TVM.Keys.TimePerspectiveVisibility, processMap.HasTimePerspective ? Visibility.Visible : Visibility.Collapsed);

            {
                edgeNode.Data.Add(TVM.Keys.MeanDuration, edge.MeanDuration);
                edgeNode.Data.Add(TVM.Keys.MedianDuration, edge.MedianDuration);

                edgeNode.Data.Add(TVM.Keys.LowerPercentileDuration, edge.LowerQuantileDuration);
                edgeNode.Data.Add(TVM.Keys.UpperPercentileDuration, edge.UpperQuantileDuration);

                edgeNode.Data.Add(TVM.Keys.MinDuration, edge.MinDuration);
                edgeNode.Data.Add(TVM.Keys.MaxDuration, edge.MaxDuration);

                edgeNode.Data.Add(TVM.Keys.LowerPercentileThreshold, edge.LowerQuantileThreshold);
                edgeNode.Data.Add(TVM.Keys.UpperPercentileThreshold, edge.UpperQuantileThreshold);

                // A missing duration list becomes an empty list, so the view never receives null.
                edgeNode.Data.Add(TVM.Keys.Durations, edge.Durations ?? new List<TimeSpan>());
            }
        }

        /// <summary>
        /// converts all clusters of 'processMap' and creates the graph hierarchy for them
        /// </summary>
        /// <param name="mapping">cluster-to-graph and reverse mapping</param>
        /// <param name="processMap">further data</param>
        private void ConvertClusters(Dictionary<object, TGraphNode> mapping, Model.ProcessMap processMap)
        {
            // Cluster names are numbered from 1 in enumeration order, e.g. "Cluster 1", "Cluster
            // 2".
            int count = 1;

            //conver cluster
            foreach (Model.Cluster cluster in processMap.Clusters)
            {
                TGraphNode node = new TGraphNode("Cluster " + count, "Cluster");
                node.RepresentationType = typeof(Translation.Cluster);

                // Mean significance of the member activities. An empty cluster gives 0/0; if
                // Significance is floating point the result is NaN rather than an exception.
                double significance = cluster.Activities.Select(item => item.Significance).Sum() / cluster.Activities.Count;
                // The cast forces floating division, e.g. frequencies 3 and 4 give 3.5 rather than
                // a truncated value.
                double frequency = cluster.Activities.Select(item => item.Frequency).Sum() / (double)cluster.Activities.Count;
                node.Data.Add(MVM.Keys.Significance, significance);
                node.Data.Add(TVM.Keys.Frequency, frequency);
                node.Data.Add(MVM.Keys.ActivityCount, cluster.Activities.Count);
                // The names are a lazy query, evaluated each time the view enumerates them, so
                // later changes to the cluster show up.
                node.Data.Add(MVM.Keys.Activities, cluster.Activities.Select(activity => activity.Name));

                this.Nodes.Add(node);
                mapping.Add(cluster, node);

                count++;
            }
        }

        /// <summary>
        /// converts all activities of 'processMap' and creates the graph hierarchy for them
        /// </summary>
        /// <param name="mapping">activity-to-graph and reverse mapping</param>
        /// <param name="processMap">further data</param>
        private void ConvertActivities(Dictionary<object, TGraphNode> mapping, Model.ProcessMap processMap)
        {
            // Activity names become node identifiers and appear in edge identifiers, so duplicate
            // names produce ambiguous identifiers, though the mapping itself stays keyed by
            // object.
            foreach (Model.Activity activity in processMap.Activities)
            {
                TGraphNode node = new TGraphNode(activity.Name, "Activity");
                node.RepresentationType = typeof(Translation.Activity);

                node.Data.Add(TVM.Keys.Significance, activity.Significance);
                node.Data.Add(TVM.Keys.Frequency, activity.Frequency);

                this.Nodes.Add(node);
                // Activities must all be mapped before edges are converted.
                mapping.Add(activity, node);
            }
        }

        /// <summary>
        /// intializes the node and edge list
        /// </summary>
        private void Init()
        {
            //initialize graph
            this.Nodes = new List<TGraphNode>();
            // Fresh lists on every call, so a converter instance can be reused without carrying
            // over nodes from an earlier graph.
            this.Edges = new List<Tuple<TGraphNode, TGraphNode>>();
        }
    }
}
