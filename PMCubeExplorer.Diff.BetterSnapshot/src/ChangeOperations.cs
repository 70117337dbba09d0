/*
 * Applies a change log to a target graph in place. MatchSimilar maps each existing node of the
 * second graph to an existing target node with the same Identifier or, for edges, the same
 * connection hash. Delete flags nodes. Change swaps target nodes for their second-graph
 * counterparts and points the map at them. Add grafts new nodes and relinks their neighbours
 * through that map. ResetEdges then rebuilds the edge list from the resulting links.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;


namespace PMCubeExplorer.Diff.BetterSnapshot
{
    using log4net;

    using PMCubeExplorer.GraphModel;

    class ChangeOperations
    {
        private static readonly ILog _Logger = LogManager.GetLogger(typeof(ChangeOperations));

        /// <summary>
        /// Deleted nodes stay in the graph with their links; they are only flagged and made
        /// non-existing, and null entries are skipped.
        /// </summary>
        public static void Delete(PMCubeExplorer.GraphModel.Graph graph, List<TGraphNode> elements)
        {
            foreach (TGraphNode element in elements)
            {
                if (element == null) continue;

                _Logger.DebugFormat("Element {0} deleted.", element.Identifier);

                element.DiffStatus = TGraphNode.DiffStates.Deleted;
                element.IsExisting = false;
            }
        }

        /// <summary>
        /// Elements arrive linked to second-graph nodes. Each neighbour found in similarNodes is
        /// replaced by its target-graph match, which also gets the back-link, while unmatched
        /// neighbours, such as other added nodes, are kept.
        /// </summary>
        public static void Add(PMCubeExplorer.GraphModel.Graph graph, List<TGraphNode> elements, Dictionary<TGraphNode, TGraphNode> similarNodes)
        {
            foreach (TGraphNode element in elements)
            {
                _Logger.DebugFormat("Element {0} added.", element.Identifier);

                element.DiffStatus = TGraphNode.DiffStates.Added;

                graph.AddNode(element);

                List<TGraphNode> newIncoming = new List<TGraphNode>();
                List<TGraphNode> newOutgoing = new List<TGraphNode>();

                foreach (var node in element.GetIncoming())
                {
                    if (similarNodes.ContainsKey(node))
                    {
                        newIncoming.Add(similarNodes[node]);
                        similarNodes[node].AddOutgoing(element);
                    }
                    else
                    {
                        newIncoming.Add(node);
                    }
                }

                foreach (var node in element.GetOutgoing())
                {
                    if (similarNodes.ContainsKey(node))
                    {
                        newOutgoing.Add(similarNodes[node]);
                        similarNodes[node].AddIncoming(element);
                    }
                    else
                    {
                        newOutgoing.Add(node);
                    }
                }

                // The lists are replaced only after both loops because the loops iterate over the
                // element's current links.
                element.ClearIncoming();
                element.ClearOutgoing();

                element.AddIncoming(newIncoming);
                element.AddOutgoing(newOutgoing);
            }
        }

        /// <summary>
        /// Each target takes over every link of its source: neighbours drop the source and point to
        /// the target, the source is emptied and marked obsolete, and OldNode holds it.
        /// </summary>
        public static void Change(PMCubeExplorer.GraphModel.Graph graph, List<Tuple<TGraphNode, TGraphNode>> changes, Dictionary<TGraphNode, TGraphNode> similarNodes)
        {
            foreach (var tuple in changes)
            {
                TGraphNode source = tuple.Item1;
                TGraphNode target = tuple.Item2;

                // Links the target brought from its own graph are discarded so it keeps only the
                // source's neighbours.
                target.ClearIncoming();
                target.ClearOutgoing();

                target.DiffStatus = TGraphNode.DiffStates.Changed;

                // Store source node
                target.OldNode = source;

                List<TGraphNode> outNodes = source.GetOutgoing();
                List<TGraphNode> inNodes = source.GetIncoming();

                foreach (TGraphNode cn in outNodes)
                {
                    cn.DeleteIncoming(source);
                    cn.AddIncoming(target);
                    target.AddOutgoing(cn);
                }

                foreach (TGraphNode cn in inNodes)
                {
                    cn.DeleteOutgoing(source);
                    cn.AddOutgoing(target);
                    target.AddIncoming(cn);
                }

                source.ClearIncoming();
                source.ClearOutgoing();

                graph.SetObsolete(source);
                graph.AddNode(target);

                #region Adjust similarNodes dictionary

                // Removing first keeps Add from throwing on an existing key. Afterwards the target
                // maps to itself, so Add links new nodes to the target rather than to the replaced
                // source.
                similarNodes.Remove(target);
                similarNodes.Add(target, target);

                #endregion
            }
        }

        /// <summary>
        /// Keys are graph2 nodes and values the first match in graph1. For edges, the hash is
        /// compared against every existing graph1 node, not only edges, and unmatched nodes are
        /// left out.
        /// </summary>
        public static Dictionary<TGraphNode, TGraphNode> MatchSimilar(Graph graph1, Graph graph2)
        {
            Dictionary<TGraphNode, TGraphNode> result = new Dictionary<TGraphNode, TGraphNode>();

            List<TGraphNode> existingNodes2 = graph2.GetExistingNodes();

            foreach (TGraphNode node in existingNodes2)
            {
                TGraphNode element = null;

                if (node.IsEdge)
                {
                    int hash = node.CalculateConnectionHash();
                    element = graph1.GetExistingNodes().FirstOrDefault(k => (k.CalculateConnectionHash().Equals(hash)));
                }

                if (!node.IsEdge)
                {
                    element = graph1.GetExistingNodes().FirstOrDefault(k => (k.Identifier.Equals(node.Identifier)));
                }

                if (element != null)
                    result.Add(node, element);
            }

            return result;
        }

        public static void ResetEdges(Graph graph)
        {
            List<Tuple<TGraphNode, TGraphNode>> edges = new List<Tuple<TGraphNode, TGraphNode>>();

            // Every outgoing link of every node becomes one (from, to) tuple; Tuple equality
            // compares items, so a pair listed twice is kept once.
            foreach (var node in graph.GetAllNodes())
            {
                foreach (var cn in node.GetOutgoing())
                {
                    Tuple<TGraphNode, TGraphNode> edge = new Tuple<TGraphNode, TGraphNode>(node, cn);

                    if (!edges.Contains(edge))
                        edges.Add(edge);
                }
            }

            graph.Edges = edges;
        }
    }
}
