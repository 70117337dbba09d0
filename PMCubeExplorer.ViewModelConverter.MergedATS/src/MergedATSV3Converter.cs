using System;
using System.Collections.Generic;
using PMCubeExplorer.GraphModel;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.VisualizationV3.ViewModel;
using Model = PMCubeExplorer.ProcessModel.MergedATS;

namespace PMCubeExplorer.ViewModelConverter.MergedATS
{
    /// <summary>
    /// A node per state and an edge node "from->to" per transition of a merged transition system;
    /// each is Added when only the second log's cases pass it, Deleted when only the first log's do.
    /// </summary>
    public class MergedATSV3Converter : IProcessModelConverter
    {
        public Graph ConvertToGraph(IProcessModel processModel, Dictionary<object, TGraphNode> mapping)
        {
            var ats = (Model.MergedATS)processModel;
            var nodes = new List<TGraphNode>();
            var edges = new List<Tuple<TGraphNode, TGraphNode>>();

            foreach (var state in ats.States)
            {
                var node = CreateNode(state.Name, "State", state.Annotation1, state.Annotation2);
                node.RepresentationType = typeof(PMCubeExplorer.VisualizationV3.ViewModel.ProcessMap.Activity);
                nodes.Add(node);
                mapping.Add(state, node);
            }

            foreach (var transition in ats.Transitions)
            {
                TGraphNode from = mapping[transition.From], to = mapping[transition.To];
                var node = CreateNode(from.Identifier + "->" + to.Identifier, "Transition", transition.Annotation1, transition.Annotation2);
                node.IsEdge = true;
                node.RepresentationType = typeof(BaseEdge);
                nodes.Add(node);
                mapping.Add(transition, node);
                edges.Add(new Tuple<TGraphNode, TGraphNode>(from, node));
                edges.Add(new Tuple<TGraphNode, TGraphNode>(node, to));
            }

            return new Graph(string.Empty, nodes, edges, mapping[ats.StartState], processModel.GetType()) { Data = new Dictionary<string, string>() };
        }

        /// <summary>
        /// An annotation counts the cases that passed (value 1) and those that did not (value 0).
        /// </summary>
        private static TGraphNode CreateNode(string identifier, string type, Dictionary<double, int> annotation1, Dictionary<double, int> annotation2)
        {
            var node = new TGraphNode(identifier, type);
            bool inLog1 = annotation1.ContainsKey(1), inLog2 = annotation2.ContainsKey(1);
            if (inLog1 != inLog2)
            {
                node.DiffStatus = inLog2 ? TGraphNode.DiffStates.Added : TGraphNode.DiffStates.Deleted;
            }
            return node;
        }
    }
}
