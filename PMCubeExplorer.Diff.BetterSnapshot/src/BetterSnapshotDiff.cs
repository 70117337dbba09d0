/*
 * Compares two graphs and builds a merged graph from the result. Compare matches plain nodes by
 * Identifier and edges by connection hash, and labels each unmatched or unequal element Added,
 * Deleted or Changed in one dictionary. ApplyChangeLog resolves that dictionary's keys against
 * graphs built from graph1 and graph2, then hands the grouped nodes to ChangeOperations in a fixed
 * order: match, delete, change, add, rebuild edges. ContainsDoubleEdges guards Compare, because
 * hash matching needs each edge hash to occur once per graph.
 */
using System.Collections.Generic;
using System.Linq;

using PMCubeExplorer.GraphModel;
using log4net;
using System;

namespace PMCubeExplorer.Diff.BetterSnapshot
{
    public class BetterSnapshotDiff : IModelDiffAlgorithm
    {
        private static readonly ILog _Logger = LogManager.GetLogger(typeof(BetterSnapshotDiff));

        public string Name { get { return "Better Snapshot"; } }

        /// <summary>
        /// Returns null instead of a change log when either graph has two edges with the same
        /// connection hash. Keys are graph2 objects for Added entries and graph1 objects for
        /// Changed and Deleted ones.
        /// </summary>
        public Dictionary<TGraphNode, TGraphNode.DiffStates> Compare(Graph graph1, Graph graph2)
        {
            // A repeated hash would enter matchedEdgeHashes twice, and the second changedEdges.Add
            // with the same graph1 edge would throw.
            if (ContainsDoubleEdges(graph1))
            {
                _Logger.DebugFormat("{0} contains duplicate Edges. Can't continue.", graph1.Caption);
                return null;
            }

            if (ContainsDoubleEdges(graph2))
            {
                _Logger.DebugFormat("{0} contains duplicate Edges. Can't continue.", graph2.Caption);
                return null;
            }

            // Dictionary.Add throws if one graph holds two non-edge nodes with the same
            // Identifier, so identifiers must be unique per graph.
            var nodesGraph1 = new Dictionary<string, TGraphNode>();
            var nodesGraph2 = new Dictionary<string, TGraphNode>();
            var edgesGraph1 = new List<Tuple<int, TGraphNode>>();
            var edgesGraph2 = new List<Tuple<int, TGraphNode>>();

            foreach (var node in graph1.GetExistingNodes().Where(k => k.IsEdge == false))
            {
                nodesGraph1.Add(node.Identifier, node);
            }

            foreach (var node in graph2.GetExistingNodes().Where(k => k.IsEdge == false))
            {
                nodesGraph2.Add(node.Identifier, node);
            }

            foreach (var node in graph1.GetExistingNodes().Where(k => k.IsEdge == true))
            {
                edgesGraph1.Add(new Tuple<int, TGraphNode>(node.CalculateConnectionHash(), node));
            }

            foreach (var node in graph2.GetExistingNodes().Where(k => k.IsEdge == true))
            {
                edgesGraph2.Add(new Tuple<int, TGraphNode>(node.CalculateConnectionHash(), node));
            }

            var edgeHashesGraph1 = edgesGraph1.Select(k => k.Item1).ToList();
            var edgeHashesGraph2 = edgesGraph2.Select(k => k.Item1).ToList();

            // Edges match purely by connection hash: with graph1 hashes {5, 7} and graph2 hashes
            // {7, 9}, the edge with 5 is deleted, the one with 9 is added and 7 is a match.
            List<TGraphNode> deleted_edges = edgesGraph1.Where(k => (!edgeHashesGraph2.Contains(k.Item1))).Select(k => k.Item2).ToList();

            List<TGraphNode> added_edges = edgesGraph2.Where(k => (!edgeHashesGraph1.Contains(k.Item1))).Select(k => k.Item2).ToList();

            // With ChangeDiffEdges off, matched edges are never compared, so an edge can only be
            // reported as added or deleted.
            var diffEdges = PMCubeExplorer.Diff.Properties.Settings.Default.ChangeDiffEdges;

            Dictionary<TGraphNode, TGraphNode> changedEdges = new Dictionary<TGraphNode,TGraphNode>();
            if(diffEdges){
                    var matchedEdgeHashes = edgesGraph1.Where(k => edgeHashesGraph2.Contains(k.Item1)).Select(k => k.Item1).ToList();
                    foreach (var edgeHash in matchedEdgeHashes)
                    {
                        // Each matched hash occurs in both lists, so FirstOrDefault finds an
                        // entry, and the pair links the graph1 edge to its graph2 counterpart.
                        TGraphNode node1 = edgesGraph1.Where(k => k.Item1.Equals(edgeHash)).FirstOrDefault().Item2;
                        TGraphNode node2 = edgesGraph2.Where(k => k.Item1.Equals(edgeHash)).FirstOrDefault().Item2;
                        changedEdges.Add(node1, node2);
                    }
            }

            List<TGraphNode> deleted = nodesGraph1.Where(k => !nodesGraph2.ContainsKey(k.Key)).Select(k => k.Value).ToList();
            List<TGraphNode> added = nodesGraph2.Where(k => !nodesGraph1.ContainsKey(k.Key)).Select(k => k.Value).ToList();
            // Every node present in both graphs. Whether one changed is decided below.
            List<TGraphNode> commonNodes = nodesGraph1.Values.Except(deleted).ToList();

            if (diffEdges)
            {
                // Matched graph1 edges join the common nodes so the loop below also compares them,
                // using changedEdges to find their partner.
                commonNodes.AddRange(changedEdges.Keys.ToList());
            }

            added.AddRange(added_edges);

            deleted.AddRange(deleted_edges);

            List<TGraphNode> changedNodes = new List<TGraphNode>();
            foreach (var key in commonNodes)
            {
                // Changed means TGraphNode.Equals reports the graph1 and graph2 instances unequal.
                if (!key.IsEdge)
                {
                    // Looks up the graph2 node with the same Identifier; commonNodes only ever holds
                    // identifiers present in both.
                    if (!key.Equals(nodesGraph2[key.Identifier]))
                    {
                        changedNodes.Add(key);
                    }
                }
                else
                {
                    if (!key.Equals(changedEdges[key]))
                    {
                        changedNodes.Add(key);
                    }
                }
            }

            // Dictionary.Add throws if one object appears in two of the lists.
            var result = new Dictionary<TGraphNode, TGraphNode.DiffStates>();

            foreach (TGraphNode node in added)
            {
                result.Add(node, TGraphNode.DiffStates.Added);
            }

            foreach (TGraphNode node in changedNodes)
            {
                result.Add(node, TGraphNode.DiffStates.Changed);
            }

            foreach (TGraphNode node in deleted)
            {
                result.Add(node, TGraphNode.DiffStates.Deleted);
            }

            return result;
        }

        /// <summary>
        /// Builds a copy of graph 1 that contains the difference between graph 1 and 2.
        /// </summary>
        public Graph ApplyChangeLog(Graph graph1, Graph graph2,
            Dictionary<TGraphNode, TGraphNode.DiffStates> changeLog)
        {
            // Work on a clone of the original graph and stay away from graph2.
            Graph target_graph = new Graph(graph1);
            graph2 = new Graph(graph2);

            List<TGraphNode> deletedNodes = new List<TGraphNode>();
            List<TGraphNode> addedNodes = new List<TGraphNode>();
            List<Tuple<TGraphNode, TGraphNode>> changedNodes = new List<Tuple<TGraphNode, TGraphNode>>();

            // Iterate along all ChangeLog entries and map changes to targetgraph.
            foreach (var change in changeLog)
            {
                switch (change.Value)
                {
                    // The node is looked up in target_graph first; if that fails, it is resolved
                    // through graph1 and then looked up in target_graph. A null result is passed
                    // on, and Delete skips it.
                    case TGraphNode.DiffStates.Deleted:
                        TGraphNode node = target_graph.GetAncestor(change.Key)
                            ?? target_graph.GetAncestor(graph1.GetAncestor(change.Key));

                        deletedNodes.Add(node);
                        break;

                    case TGraphNode.DiffStates.Added:
                        // Added keys come from graph2, so they are resolved there and grafted in
                        // by ChangeOperations.Add.
                        addedNodes.Add(graph2.GetAncestor(change.Key));
                        break;

                    case TGraphNode.DiffStates.Changed:
                        // The pair holds the target_graph node being replaced and the existing
                        // graph2 node with the same Identifier that replaces it.
                        TGraphNode source = target_graph.GetAncestor(change.Key) ?? target_graph.GetAncestor(graph1.GetAncestor(change.Key));
                        changedNodes.Add(new Tuple<TGraphNode, TGraphNode>(
                            source, graph2.GetExistingElement(change.Key.Identifier)));
                        break;
                }
            }

            // Matching runs before Delete because Delete sets IsExisting to false and MatchSimilar
            // only looks at existing nodes. Change must precede Add so changed nodes already map
            // to themselves when added nodes are linked.
            var similarNodes = ChangeOperations.MatchSimilar(target_graph, graph2);

            ChangeOperations.Delete(target_graph, deletedNodes);
            ChangeOperations.Change(target_graph, changedNodes, similarNodes);
            ChangeOperations.Add(target_graph, addedNodes, similarNodes);
            // Rebuilds target_graph.Edges from the node links that the three steps above rewired.
            ChangeOperations.ResetEdges(target_graph);

            target_graph.RelinkNodes(true);

            return target_graph;
        }

        /// <summary>
        /// Returns true as soon as a connection hash repeats among the edge nodes; a graph with no
        /// edges returns false.
        /// </summary>
        public bool ContainsDoubleEdges(Graph graph)
        {
            List<int> usedEdgeHashes = new List<int>();

            foreach (TGraphNode node in graph.GetExistingNodes().Where(k => k.IsEdge))
            {
                var edgeHash = node.CalculateConnectionHash();

                if (usedEdgeHashes.Contains(edgeHash))
                {
                    return true;
                }

                usedEdgeHashes.Add(edgeHash);
            }

            return false;
        }
    }
}
