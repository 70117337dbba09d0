/*
 * Converts a process tree into a tree-shaped graph. Each tree node, operator or leaf, becomes one
 * graph node, and each operator is linked to its children through arc nodes. ConvertNodeRec walks
 * the tree post-order, so children exist before the parent whose identifier is built from theirs.
 * Nodes, edges and the silent counter are reset at the start of every ConvertToGraph call. The
 * root's graph node becomes the graph's source, and the tree style's default layout margins are
 * attached as graph data.
 */
using PMCubeExplorer.GraphModel;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.ProcessModel.ProcessTree;
using PMCubeExplorer.Visualization.ViewModel;
using PMCubeExplorer.Visualization.ViewModel.ProcessTree.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PMCubeExplorer.ViewModelConverter.ProcessTree
{
    internal class ProcessTreeConverter : IProcessModelConverter
    {
        /// <summary>
        /// Per-call state, reset by ConvertToGraph; Source holds the root's graph node once
        /// conversion is done.
        /// </summary>
        private List<TGraphNode> Nodes { get; set; }
        private List<Tuple<TGraphNode, TGraphNode>> Edges { get; set; }
        private TGraphNode Source { get; set; }
        private int SilentActivityCounter { get; set; }

        /// <summary>
        /// Every tree node, leaf or operator, is added to mapping. A model that is not a
        /// ProcessTree throws ArgumentException before any conversion starts.
        /// </summary>
        public Graph ConvertToGraph(IProcessModel processModel, Dictionary<object, TGraphNode> mapping)
        {
            this.Nodes = new List<TGraphNode>();
            this.Edges = new List<Tuple<TGraphNode, TGraphNode>>();
            this.SilentActivityCounter = 0;

            var processTree = processModel as PMCubeExplorer.ProcessModel.ProcessTree.ProcessTree;
            if (processTree == null)
            {
                throw new ArgumentException("param is of unexpected type: " + processModel.GetType().ToString(), "processModel");
            }
            this.Source = this.ConvertNodeRec(processTree.RootNode, mapping);
            var settings = new Dictionary<string, string>();
            settings[Keys.Graph_LayoutMarginX] = Visualization.ViewModel.ProcessTree.Properties.ProcessTree.Default.LayoutMarginX.ToString();
            settings[Keys.Graph_LayoutMarginY] = Visualization.ViewModel.ProcessTree.Properties.ProcessTree.Default.LayoutMarginY.ToString();
            // The model's Label becomes the graph's name.
            return new Graph(processModel.Label, this.Nodes, this.Edges, this.Source, processModel.GetType())
            {
                Data = settings
            };
        }

        /// <summary>
        /// Children are converted first and in order, and their graph nodes are passed on so the
        /// operator can take their identifiers and connect to them. An unknown node type throws.
        /// </summary>
        private TGraphNode ConvertNodeRec(IProcessTreeNode node, Dictionary<object, TGraphNode> mapping)
        {
            var tGraphChildren = new List<TGraphNode>();
            foreach (var child in node.Children)
            {
                tGraphChildren.Add(this.ConvertNodeRec(child, mapping));
            }

            if (node is ExclusiveChoiceNode)
            {
                return this.ConvertXorNode(node as ExclusiveChoiceNode, mapping, tGraphChildren);
            }
            else if (node is ParallelNode)
            {
                return this.ConvertParallelNode(node as ParallelNode, mapping, tGraphChildren);
            }
            else if (node is LoopNode)
            {
                return this.ConvertLoopNode(node as LoopNode, mapping, tGraphChildren);
            }
            else if (node is SequenceNode)
            {
                return this.ConvertSequenceNode(node as SequenceNode, mapping, tGraphChildren);
            }
            else if (node is LeafNode)
            {
                return this.ConvertLeafNode(node as LeafNode, mapping);
            }
            else
            {
                throw new ArgumentException("param is of unexpected type: " + node.GetType().ToString(), "node");
            }
        }        

        /// <summary>
        /// The four operator converters differ only in view model type and identifier prefix, here
        /// "Xor".
        /// </summary>
        private TGraphNode ConvertXorNode(ExclusiveChoiceNode node, Dictionary<object, TGraphNode> mapping, List<TGraphNode> tGraphChildren)
        {
            return this.CreateInnerNode(node, typeof(Visualization.ViewModel.ProcessTree.XorNode), "Xor", mapping, tGraphChildren);
        }

        private TGraphNode ConvertParallelNode(ParallelNode node, Dictionary<object, TGraphNode> mapping, List<TGraphNode> tGraphChildren)
        {
            return this.CreateInnerNode(node, typeof(Visualization.ViewModel.ProcessTree.ParallelNode), "And", mapping, tGraphChildren);
        }

        private TGraphNode ConvertLoopNode(LoopNode node, Dictionary<object, TGraphNode> mapping, List<TGraphNode> tGraphChildren)
        {
            return this.CreateInnerNode(node, typeof(Visualization.ViewModel.ProcessTree.LoopNode), "Loop", mapping, tGraphChildren);
        }

        private TGraphNode ConvertSequenceNode(SequenceNode node, Dictionary<object, TGraphNode> mapping, List<TGraphNode> tGraphChildren)
        {
            return this.CreateInnerNode(node, typeof(Visualization.ViewModel.ProcessTree.SequenceNode), "Sequence", mapping, tGraphChildren);
        }

        /// <summary>
        /// A leaf becomes a single node of type "LeafNode" with no outgoing arcs; a null or empty
        /// event name is replaced by the next silent name. mapping.Add throws if the same leaf is
        /// reached twice.
        /// </summary>
        private TGraphNode ConvertLeafNode(LeafNode node, Dictionary<object, TGraphNode> mapping)
        {
            var name = string.IsNullOrEmpty(node.EventName) ? this.GetSilentActivityName() : node.EventName;

            var tGraphNode = new TGraphNode(name, "LeafNode");

            tGraphNode.RepresentationType = typeof(Visualization.ViewModel.ProcessTree.LeafNode);

            mapping.Add(node, tGraphNode);
            this.Nodes.Add(tGraphNode);

            return tGraphNode;
        }

        /// <summary>
        /// Order matters: the identifier is taken from the already converted children, then the
        /// node is registered, and one arc is drawn to each child in child order. The type string
        /// is the representation type's full name.
        /// </summary>
        private TGraphNode CreateInnerNode(IProcessTreeNode node, Type representationType, string idPrefix, Dictionary<object, TGraphNode> mapping, List<TGraphNode> tGraphChildren)
        {
            var id = this.GenerateId(idPrefix, tGraphChildren);
            var tGraphNode = new TGraphNode(id, representationType.ToString());

            tGraphNode.RepresentationType = representationType;

            mapping.Add(node, tGraphNode);
            this.Nodes.Add(tGraphNode);

            foreach (var tgrChild in tGraphChildren)
            {
                this.ConnectNodes(tGraphNode, tgrChild);
            }

            return tGraphNode;
        }

        /// <summary>
        /// Returns "(silent_0)", "(silent_1)" and so on, in the order silent leaves are visited,
        /// and advances the counter on each call.
        /// </summary>
        private string GetSilentActivityName()
        {
            string ret = "(silent_" + this.SilentActivityCounter + ")";
            this.SilentActivityCounter++;
            return ret;
        }

        /// <summary>
        /// Joins child identifiers with "&amp;" after the prefix: a loop over children with
        /// identifiers x and y gets "Loop_x&amp;y", and a loop with no children gets just "Loop_".
        /// </summary>
        private string GenerateId(string prefix, List<TGraphNode> children)
        {
            string ret = prefix + "_";
            ret += string.Join("&", children.Select((child) => {
                return child.Identifier;
            }));
            return ret;
        }

        /// <summary>
        /// An arc node named "&lt;start&gt;_-_&lt;end&gt;" sits between two edges, parent→arc and
        /// arc→child.
        /// </summary>
        private void ConnectNodes(TGraphNode start, TGraphNode end)
        {
            var arc = new TGraphNode(start.Identifier + "_-_" + end.Identifier, "Arc");
            arc.IsEdge = true;
            this.Nodes.Add(arc);
            this.Edges.Add(new Tuple<TGraphNode, TGraphNode>(start, arc));
            this.Edges.Add(new Tuple<TGraphNode, TGraphNode>(arc, end));
        }
    }
}
