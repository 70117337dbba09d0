using System;
using System.Collections.Generic;
using System.Linq;
using PMCubeExplorer.ProcessModel.ProcessMap;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.GraphModel;
using Model = PMCubeExplorer.ProcessModel.ProcessMap;
using Translation = PMCubeExplorer.Visualization.ViewModel.ProcessMap;
using MVM = PMCubeExplorer.Visualization.ViewModel;
using TVM = PMCubeExplorer.VisualizationV3.ViewModel;
using ViewModel = PMCubeExplorer.Visualization.ViewModel.ProcessMap;
using PMCubeExplorer.Visualization.ViewModel.ProcessMap;
using PMCubeExplorer.DataSelection;
using System.Windows;

namespace PMCubeExplorer.ViewModelConverter.ProcessMap
{
    /// <summary>
    /// converter for process map models
    /// </summary>
    public class ProcessMapConverter : IProcessModelConverter
    {
        /// <summary>
        /// list of all graph node of the process model graph hierarchy
        /// </summary>
        private List<TGraphNode> Nodes{ get; set; }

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
            // Rejects any model that is not a process map; the lists from a previous call are kept
            // until Init runs.
            if ((processMap = processModel as Model.ProcessMap) == null)
            {
                throw new ArgumentException("expected process map: ", "processModel");
            }

            //Init node, edge list
            this.Init();

            //Conver activities, clusters, edges
            this.ConvertActivities(mapping, processMap);
            // Clusters are mapped before edges because edge ends may be clusters.
            this.ConvertClusters(mapping, processMap);
            // Runs last: every edge end must already be in the mapping or the lookup throws
            // KeyNotFoundException.
            this.ConvertEdges(mapping, processMap);

            // Stays null when the map has no start nodes or the first one was not mapped.
            TGraphNode startNode = null;
            if(processMap.StartNodes.Any())
            {
                var start = processMap.StartNodes.First();
                if (mapping.ContainsKey(start))
                {
                    startNode = mapping[start];
                }
            }

            // Layout margins from the settings are passed as strings, since graph data only holds
            // string values.
            Dictionary<string,string> data = new Dictionary<string,string>();
            data[MVM.Keys.Graph_LayoutMarginX] = PMCubeExplorer.Visualization.ViewModel.ProcessMap.Properties.ProcessMap.Default.LayoutMarginX.ToString();
            data[MVM.Keys.Graph_LayoutMarginY] = PMCubeExplorer.Visualization.ViewModel.ProcessMap.Properties.ProcessMap.Default.LayoutMarginY.ToString();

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
            // Each process edge becomes an intermediate node so it can hold its statistics.
            foreach (Model.Edge processModelEdge in processMap.Edges)
            {
                //get mapping information
                TGraphNode from = mapping[processModelEdge.From];
                // Identifiers combine both ends, e.g. "A->B"; parallel edges share one identifier.
                TGraphNode to = mapping[processModelEdge.To];

                //create graph node
                var node = new TGraphNode(from.Identifier + "->" + to.Identifier, "Edge");
                node.IsEdge = true;
                node.RepresentationType = typeof(Translation.Edge);

                //the following data is attached to the graphical representation
                AddAdditionalData(processModelEdge,node,processMap);

                //add to graph
                this.Nodes.Add(node);
                // Throws ArgumentException if the edge object was mapped already.
                mapping.Add(processModelEdge, node);

                //connect nodes (so we need two graph edges)
                this.Edges.Add(new Tuple<TGraphNode, TGraphNode>(from, node));
                // Source to edge node first, then edge node to target, keeping the transition
                // direction.
                this.Edges.Add(new Tuple<TGraphNode, TGraphNode>(node, to));
            }
        }

        /// <summary>
        /// attach the data used for the graphical representation
        /// </summary>
        /// <param name="edge">edge of process model</param>
        /// <param name="edgeNode">mapped node</param>
        private static void AddAdditionalData(Model.Edge edge, TGraphNode edgeNode,Model.ProcessMap processMap)
        {
            // Unlike the V3 converter, no frequency is attached here; Data.Add throws on a
            // repeated key.
            edgeNode.Data.Add(MVM.Keys.Significance, edge.Significance);
            edgeNode.Data.Add(MVM.Keys.Correlation, edge.Correlation);

            // Duration values are always added; this visibility flag decides whether they are
            // shown.
            edgeNode.Data.Add(MVM.Keys.TimePerspectiveVisibility, processMap.HasTimePerspective ? Visibility.Visible :  Visibility.Collapsed);

            {
                edgeNode.Data.Add(MVM.Keys.MeanDuration, edge.MeanDuration);
                edgeNode.Data.Add(MVM.Keys.MedianDuration, edge.MedianDuration);

                edgeNode.Data.Add(MVM.Keys.LowerPercentileDuration, edge.LowerQuantileDuration);
                edgeNode.Data.Add(MVM.Keys.UpperPercentileDuration, edge.UpperQuantileDuration);

                edgeNode.Data.Add(MVM.Keys.MinDuration, edge.MinDuration);
                edgeNode.Data.Add(MVM.Keys.MaxDuration, edge.MaxDuration);

                edgeNode.Data.Add(MVM.Keys.LowerPercentileThreshold, edge.LowerQuantileThreshold);
                edgeNode.Data.Add(MVM.Keys.UpperPercentileThreshold, edge.UpperQuantileThreshold);

                // A null duration list is replaced by an empty one.
                edgeNode.Data.Add(MVM.Keys.Durations, edge.Durations ?? new List<TimeSpan>());
            }
        }

        /// <summary>
        /// converts all clusters of 'processMap' and creates the graph hierarchy for them
        /// </summary>
        /// <param name="mapping">cluster-to-graph and reverse mapping</param>
        /// <param name="processMap">further data</param>
        private void ConvertClusters(Dictionary<object, TGraphNode> mapping, Model.ProcessMap processMap)
        {
            // Clusters are named in enumeration order starting at 1.
            int count = 1;

            //conver cluster
            foreach (Model.Cluster cluster in processMap.Clusters)
            {
                TGraphNode node = new TGraphNode("Cluster " + count, "Cluster");
                node.RepresentationType = typeof(Translation.Cluster);

                // Mean member significance; an empty cluster divides by zero, giving NaN if
                // Significance is floating point.
                double significance = cluster.Activities.Select(item => item.Significance).Sum() / cluster.Activities.Count;

                node.Data.Add(TVM.Keys.Significance, significance);
                node.Data.Add(MVM.Keys.ActivityCount, cluster.Activities.Count);
                // A lazy query over the member names, evaluated whenever it is enumerated.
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
            foreach (Model.Activity activity in processMap.Activities)
            {
                TGraphNode node = new TGraphNode(activity.Name, "Activity");
                node.RepresentationType = typeof(Translation.Activity);

                // Only significance is attached to activities in this view style.
                node.Data.Add(MVM.Keys.Significance, activity.Significance);

                this.Nodes.Add(node);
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
            // Resets the lists on each conversion so results from earlier calls are not mixed in.
            this.Edges = new List<Tuple<TGraphNode, TGraphNode>>();
        }
    }
}
