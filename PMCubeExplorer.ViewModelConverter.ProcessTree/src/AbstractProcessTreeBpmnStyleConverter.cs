/*
 * Converts a process tree into a BPMN-style graph. Operators become split and join gateway nodes,
 * and every connection is itself an arc node between two edges. HandleNode walks the tree
 * post-order and turns each subtree into a Subnet with an entry and an exit node; each operator
 * handler then wires its children's subnets together. All created nodes and edges gather in the
 * instance's Nodes and Edges lists, which ConvertToGraph passes to the Graph together with the
 * root subnet's start. Gateway identifiers are built from a hash of the children's identifiers, so
 * children must be converted before their parent.
 */
using PMCubeExplorer.GraphModel;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.ProcessModel.ProcessTree;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace PMCubeExplorer.ViewModelConverter.ProcessTree
{
    public abstract class AbstractProcessTreeBpmnStyleConverter : IProcessModelConverter
    {
        /// <summary>
        /// These strings become the type of each created node; only NODE_TYPE_ARC changes behavior
        /// here, since it makes CreateTGraphNode mark the node as an edge.
        /// </summary>
        public static readonly string NODE_TYPE_ARC = "arc";
        public static readonly string NODE_TYPE_EXCLUSIVECHOICE = "exclusiveChoice";
        public static readonly string NODE_TYPE_PARALLEL = "parallel";
        public static readonly string NODE_TYPE_SILENTACTIVITY = "silent";
        public static readonly string NODE_TYPE_ACTIVITY = "activity";

        /// <summary>
        /// Subclasses supply the view model type that is stored on each kind of node as its
        /// RepresentationType.
        /// </summary>
        protected abstract Type GetSilentNodeType();
        protected abstract Type GetActivityNodeType();
        protected abstract Type GetExclusiveChoiceNodeType();
        protected abstract Type GetParallelNodeType();
        /// <summary>
        /// Called once after the graph is built, to attach style-specific data; its return value is
        /// what ConvertToGraph returns.
        /// </summary>
        protected abstract Graph AddSettings(Graph graph);

        /// <summary>
        /// Shared sink for every node and arc created during conversion. The lists are created only
        /// in the constructor, so a second ConvertToGraph on the same instance returns a graph that
        /// also holds the first call's nodes and edges.
        /// </summary>
        private List<TGraphNode> Nodes { get; set; }
        private List<Tuple<TGraphNode, TGraphNode>> Edges { get; set; }
        /// <summary>
        /// Numbers silent activities in creation order to give them distinct identifiers, e.g.
        /// silent_0, silent_1.
        /// </summary>
        private int SilentActivityCounter { get; set; }

        public AbstractProcessTreeBpmnStyleConverter()
        {
            this.Nodes = new List<TGraphNode>();
            this.Edges = new List<Tuple<TGraphNode, TGraphNode>>();
            this.SilentActivityCounter = 0;
        }

        /// <summary>
        /// The mapping gets one entry per leaf, from tree leaf to graph node; gateways are not
        /// added to it. A model that is not a ProcessTree throws ArgumentException.
        /// </summary>
        public Graph ConvertToGraph(IProcessModel processModel, Dictionary<object, TGraphNode> mapping)
        {
            var processTree = processModel as PMCubeExplorer.ProcessModel.ProcessTree.ProcessTree;
            if (processTree != null)
            {
                var root = HandleNode(processTree.RootNode, mapping);
                // The graph starts at the entry of the root's subnet; for a root sequence that is
                // its first child's entry.
                var graph = new Graph("", this.Nodes, this.Edges, root.Start, processModel.GetType());
                graph = this.AddSettings(graph);
                return graph;
            }
            else
            {
                throw new ArgumentException("argument has wrong type", "processModel");
            }
        }

        /// <summary>
        /// Children are converted first and in order, so their identifiers exist when the parent
        /// hashes them for its gateways. A node of any type not tested here throws.
        /// </summary>
        private Subnet HandleNode(IProcessTreeNode treeNode, Dictionary<object, TGraphNode> mapping)
        {
            var subnets = new List<Subnet>();
            Subnet childSubnet;
            foreach (var treeNodeChild in treeNode.Children)
            {
                childSubnet = HandleNode(treeNodeChild, mapping);
                subnets.Add(childSubnet);
            }

            if (treeNode is LoopNode)
            {
                return HandleLoopNode(subnets);
            }
            if (treeNode is SequenceNode)
            {
                return HandleSequenceNode(subnets);
            }
            if (treeNode is ParallelNode)
            {
                return HandleParallelNode(subnets);
            }
            if (treeNode is ExclusiveChoiceNode)
            {
                return HandleExclusiveChoiceNode(subnets);
            }
            if (treeNode is LeafNode)
            {
                return this.HandleLeafNode(treeNode as LeafNode, mapping);
            }
            throw new ArgumentException("unexpected node type", "node");
        }

        /// <summary>
        /// A leaf becomes one node that is both entry and exit of its subnet. A named leaf becomes
        /// an activity; a null or empty event name makes a silent node whose identifier comes from
        /// the counter. mapping.Add throws if the same leaf object is reached twice.
        /// </summary>
        private Subnet HandleLeafNode(LeafNode node, Dictionary<object, TGraphNode> mapping)
        {
            TGraphNode start;
            if (!string.IsNullOrEmpty(node.EventName))
            {
                start = this.CreateTGraphNode(node.EventName, AbstractProcessTreeBpmnStyleConverter.NODE_TYPE_ACTIVITY, this.GetActivityNodeType());
                mapping.Add(node, start);
                return new Subnet(start, start);
            }
            else
            {
                start = this.CreateTGraphNode(string.Empty, AbstractProcessTreeBpmnStyleConverter.NODE_TYPE_SILENTACTIVITY, this.GetSilentNodeType());
                start.Identifier = "silent_" + this.SilentActivityCounter;
                this.SilentActivityCounter++;
                mapping.Add(node, start);
                return new Subnet(start, start);
            }
        }

        /// <summary>
        /// Handles Exclusive Choice Node with any amount of children by using 2 XOR-Nodes(1 split XOR-Node 1 join XOR-Node)
        /// </summary>
        /// <param name="subnets">List of all Subnets, one for each Child</param>
        /// <returns>Subnet with Start-Node: Split XOR-Node | End-Node: Join XOR-Node</returns>
        private Subnet HandleExclusiveChoiceNode(List<Subnet> subnets)
        {
            TGraphNode split = this.CreateTGraphNode(string.Empty, AbstractProcessTreeBpmnStyleConverter.NODE_TYPE_EXCLUSIVECHOICE, this.GetExclusiveChoiceNodeType());
            TGraphNode join = this.CreateTGraphNode(string.Empty, AbstractProcessTreeBpmnStyleConverter.NODE_TYPE_EXCLUSIVECHOICE, this.GetExclusiveChoiceNodeType());

            var startChildIdentifiers = new List<string>();
            var endChildIdentifiers = new List<string>();
            foreach (var subnet in subnets)
            {
                startChildIdentifiers.Add(subnet.Start.Identifier);
                endChildIdentifiers.Add(subnet.End.Identifier);
            }
            // The split hashes the children's entry identifiers and the join hashes their exit
            // identifiers; for leaf children these are the same nodes, so both get the same hash.
            split.Identifier = "split_exlusivechoice_" + GetFollowerHash(startChildIdentifiers);
            join.Identifier = "join_exclusivechoice_" + GetFollowerHash(endChildIdentifiers);

            foreach (var subnet in subnets)
            {
                // Each child becomes one branch from split to join; with no children the two
                // gateways stay unconnected.
                this.ConnectNodes(split, subnet.Start);
                this.ConnectNodes(subnet.End, join);
            }
            return new Subnet(split, join);
        }

        /// <summary>
        /// Same shape as the exclusive choice but with parallel gateways: every child branch runs
        /// between one split and one join.
        /// </summary>
        private Subnet HandleParallelNode(List<Subnet> subnets)
        {
            TGraphNode split = this.CreateTGraphNode("", NODE_TYPE_PARALLEL, this.GetParallelNodeType());
            TGraphNode join = this.CreateTGraphNode("", NODE_TYPE_PARALLEL, this.GetParallelNodeType());

            var startChildIdentifiers = new List<string>();
            var endChildIdentifiers = new List<string>();
            foreach (var subnet in subnets)
            {
                startChildIdentifiers.Add(subnet.Start.Identifier);
                endChildIdentifiers.Add(subnet.End.Identifier);
            }
            split.Identifier = "split_exlusivechoice_" + GetFollowerHash(startChildIdentifiers);
            join.Identifier = "join_exclusivechoice_" + GetFollowerHash(endChildIdentifiers);

            foreach (var subnet in subnets)
            {
                this.ConnectNodes(split, subnet.Start);
                this.ConnectNodes(subnet.End, join);
            }
            return new Subnet(split, join);
        }

        /// <summary>
        /// Chains the children end to start. For children A, B, C it adds A.End→B.Start and
        /// B.End→C.Start and returns (A.Start, C.End); with no children both ends are null.
        /// </summary>
        private Subnet HandleSequenceNode(List<Subnet> subnets)
        {
            TGraphNode start = null;
            TGraphNode end = null;
            foreach (var subnet in subnets)
            {
                if (start == null)
                {
                    start = subnet.Start;
                }
                // The first child only sets end; each later child is linked to the current end and
                // then becomes the new end.
                if (end == null)
                {
                    end = subnet.End;
                }
                else
                {
                    this.ConnectNodes(end, subnet.Start);
                    end = subnet.End;
                }
            }
            return new Subnet(start, end);
        }

        /// <summary>
        /// Builds the loop from two exclusive gateways. The first child is the body, run from split
        /// to join; each further child is a redo path from join back to split. For children B and R
        /// this gives split→B→join→R→split, with join as the subnet's exit.
        /// </summary>
        private Subnet HandleLoopNode(List<Subnet> subnets)
        {
            TGraphNode split = this.CreateTGraphNode(string.Empty, AbstractProcessTreeBpmnStyleConverter.NODE_TYPE_EXCLUSIVECHOICE, this.GetExclusiveChoiceNodeType());
            TGraphNode join = this.CreateTGraphNode(string.Empty, AbstractProcessTreeBpmnStyleConverter.NODE_TYPE_EXCLUSIVECHOICE, this.GetExclusiveChoiceNodeType());
            var currentSubnet = new Subnet(split, join);
            var childIdentifier = new List<string>();
            foreach (var subnet in subnets)
            {
                childIdentifier.Add(subnet.Start.Identifier);
            }
            // Both identifiers hash only the children's entry identifiers and differ only by
            // prefix. They must be set before any ConnectNodes call, because arc names are built
            // from them.
            split.Identifier = "split_loop_" + GetFollowerHash(childIdentifier);
            join.Identifier = "join_loop_" + GetFollowerHash(childIdentifier);

            for (int i = 0; i < subnets.Count; i++)
            {
                var subnet = subnets[i];
                if (i == 0)
                {
                    this.ConnectNodes(currentSubnet.Start, subnet.Start);
                    this.ConnectNodes(subnet.End, currentSubnet.End);
                }
                else
                {
                    this.ConnectNodes(currentSubnet.End, subnet.Start);
                    this.ConnectNodes(subnet.End, currentSubnet.Start);
                }
            }

            return currentSubnet;
        }

        /// <summary>
        /// Each connection adds an arc node named "&lt;start&gt;_-_&lt;end&gt;" plus two edges,
        /// start→arc and arc→end, so Edges never links two non-arc nodes directly.
        /// </summary>
        private void ConnectNodes(TGraphNode start, TGraphNode end)
        {
            var arc = this.CreateTGraphNode(start.Identifier + "_-_" + end.Identifier, NODE_TYPE_ARC, null);

            this.Edges.Add(new Tuple<TGraphNode, TGraphNode>(start, arc));
            this.Edges.Add(new Tuple<TGraphNode, TGraphNode>(arc, end));
        }

        /// <summary>
        /// Every node, arcs included, is registered in Nodes here; arcs get a null representation
        /// type.
        /// </summary>
        private TGraphNode CreateTGraphNode(string name, string type, Type representationType)
        {
            var tGraphNode = new TGraphNode(name, type);
            if (type == NODE_TYPE_ARC)
            {
                tGraphNode.IsEdge = true;
            }
            tGraphNode.RepresentationType = representationType;
            this.Nodes.Add(tGraphNode);
            return tGraphNode;
        }

        /// <summary>
        /// Returns the MD5 digest of the name's bytes in the system default encoding. The digest is
        /// always 16 bytes, so XorHash always receives equal lengths.
        /// </summary>
        private byte[] GetHash(string name)
        {
            var md5 = new MD5CryptoServiceProvider();
            var byteName = Encoding.Default.GetBytes(name);
            return md5.ComputeHash(byteName);
        }

        /// <summary>
        /// XORs two equal-length arrays byte by byte into a new array; arrays of different lengths
        /// throw.
        /// </summary>
        private byte[] XorHash(byte[] hash1, byte[] hash2)
        {
            if (hash1.Length != hash2.Length)
            {
                throw new ArgumentException("argument have different length");
            }
            byte[] result = new byte[hash1.Length];
            for (var i = 0; i < hash1.Length; i++)
            {
                result[i] = (byte)(hash1[i] ^ hash2[i]);
            }
            return result;
        }

        /// <summary>
        /// Combines the MD5 digests of all names by XOR, so the result does not depend on their
        /// order, and two equal names cancel each other out. An empty list yields an empty string.
        /// </summary>
        private string GetFollowerHash(List<string> followerNames)
        {
            if (followerNames.Count == 0)
            {
                return string.Empty;
            }
            byte[] result = null;
            byte[] hash = null;
            foreach (var name in followerNames)
            {
                hash = GetHash(name);
                if (result == null)
                {
                    result = hash;
                }
                else
                {
                    result = XorHash(hash, result);
                }
            }
            // The combined bytes are decoded as text in the default encoding, not written as hex,
            // so the suffix may contain unprintable characters.
            return Encoding.Default.GetString(result);
        }
    }
}
