/*
 * Turns a change tree into a generic graph by walking it depth-first from its root. Each tree node
 * becomes a graph node, and each parent-child link becomes an extra arc node joined by two edges.
 * The Nodes and Edges lists are shared state that ConvertToGraph resets and the recursive helpers
 * fill. This makes one converter safe to reuse for successive calls, but not for overlapping ones.
 */
using PMCubeExplorer.GraphModel;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.ProcessModel.ChangeTree;
using PMCubeExplorer.Visualization.ViewModel.ChangeTree;
using System;
using System.Collections.Generic;

namespace PMCubeExplorer.ViewModelConverter.ChangeTree
{
    public class ChangeTreeConverter : IProcessModelConverter
    {
        /// <summary>
        /// Collects both tree nodes and arc nodes in creation order; it is replaced on every
        /// ConvertToGraph call.
        /// </summary>
        private List<TGraphNode> Nodes { get; set; }

        private List<Tuple<TGraphNode, TGraphNode>> Edges { get; set; }

        public Graph ConvertToGraph(IProcessModel processModel, Dictionary<object, TGraphNode> mapping)
        {
            var ct = processModel as PMCubeExplorer.ProcessModel.ChangeTree.ChangeTree;
            Nodes = new List<TGraphNode>();
            Edges = new List<Tuple<TGraphNode, TGraphNode>>();
            // The node returned for the tree root becomes the graph's root.
            TGraphNode root = ConvertRec(ct.root);

            return new Graph(processModel.Label, Nodes, Edges, root, processModel.GetType());
        }

        private TGraphNode ConvertRec(CTNode ctNode)
        {
            // The parent is created before its children are visited, so Nodes holds each parent
            // ahead of its subtree.
            var from = CreateNode(ctNode);

            foreach (var child in ctNode.children)
            {
                TGraphNode to = ConvertRec(child);
                ConnectNodes(from, to);
            }
            return from;
        }

        private TGraphNode CreateNode(CTNode ctNode)
        {
            // The tree label serves as both identifier and display text, so sibling nodes with
            // equal labels share an identifier.
            TGraphNode node = new TGraphNode(ctNode.label, "Node");
            node.RepresentationType = typeof(ChangeTreeNode);
            node.Data.Add("label", ctNode.label);
            node.Data.Add("count", ctNode.count);
            Nodes.Add(node);
            return node;
        }

        private TGraphNode ConnectNodes(TGraphNode from, TGraphNode to)
        {
            // For a root "A" with one child "B", this yields arc "A->B", after nodes A and B.
            TGraphNode arc = new TGraphNode(from.Identifier + "->" + to.Identifier, "Arc");
            Nodes.Add(arc);
            arc.IsEdge = true;

            // Two edges, A to arc and arc to B, so the arc sits between parent and child in the
            // graph.
            Edges.Add(new Tuple<TGraphNode, TGraphNode>(from, arc));
            Edges.Add(new Tuple<TGraphNode, TGraphNode>(arc, to));

            return arc;
        }
    }
}
