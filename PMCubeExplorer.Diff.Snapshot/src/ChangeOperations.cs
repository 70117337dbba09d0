using PMCubeExplorer.Diff.Snapshot.Properties;
using PMCubeExplorer.GraphModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PMCubeExplorer.Diff.Snapshot
{
    /// <summary>
    /// Static helpers that apply one kind of change each to a merged graph, in place; the caller
    /// passes a graph it owns, since nodes and edges are mutated directly.
    /// </summary>
    class ChangeOperations
    {
        #region Reference Data

        private static readonly log4net.ILog _Logger = log4net.LogManager.GetLogger(typeof(ChangeOperations));

        #endregion // Reference Data


        /// <summary>
        /// Adds the specified nodes to the specified <paramref name="graph"/>.
        /// <para>
        /// This method changes the <paramref name="graph"/> object.
        /// No deep copy is performed.
        /// </para>
        /// </summary>
        /// <param name="graph">Graph to change.</param>
        /// <param name="elements">Elements to add to the specified graph.</param>      
        public static void Add(Graph graph, List<TGraphNode> elements)
        {
            // Maps each source node to its copy so LinkNewNodes can rebuild edges between copies
            // rather than back to the source graph.
            Dictionary<TGraphNode, TGraphNode> mapping = new Dictionary<TGraphNode, TGraphNode>();

            foreach (TGraphNode element in elements)
            {
                _Logger.DebugFormat("Element {0} added.", element.Identifier);

                var newElement = new TGraphNode(element);
                // The copy starts with no links; edges are rebuilt by LinkNewNodes from the source
                // node's links, so copied ones would point into the other graph.
                newElement.ClearIncoming();
                newElement.ClearOutgoing();
                newElement.DiffStatus = TGraphNode.DiffStates.Added;

                // Throws on a duplicate element in the list, since the same node cannot map to two
                // copies.
                mapping.Add(element, newElement);
                graph.AddNode(newElement);
            }

            LinkNewNodes(graph, mapping);
        }


        /// <summary>
        /// Marks the specified nodes in the specified <paramref name="graph"/> as deleted
        /// and sets them obsolete.
        /// <para>
        /// This method changes the <paramref name="graph"/> object.
        /// No deep copy is performed.
        /// </para>
        /// </summary>
        /// <param name="graph">Graph to change.</param>
        /// <param name="elements">Elements to delete from the specified graph.</param>
        public static void Delete(Graph graph, List<TGraphNode> elements)
        {
            foreach (TGraphNode element in elements)
            {
                _Logger.DebugFormat("Element {0} deleted.", element.Identifier);

                // The node is marked and made obsolete but never removed, so it still shows up in
                // the merged graph.
                element.DiffStatus = TGraphNode.DiffStates.Deleted;
                graph.SetObsolete(element);
            }
        }


        /// <summary>
        /// Replaces the old node with the specified new node in the specified <paramref name="graph"/>.
        /// <para>
        /// The old node remains inside the graph, but its <see cref="TGraphNode.DiffStatus"/> is set to "deleted".
        /// The new node receives the <see cref="TGraphNode.DiffStatus"/> value "changed".
        /// </para>
        /// <para>
        /// This method changes the <paramref name="graph"/> object.
        /// No deep copy is performed.
        /// </para>
        /// </summary>
        /// <param name="graph">Graph to change.</param>
        /// <param name="changes">Changed elements as a list of <c>tuple(oldNode, newNode)</c></param>
        public static void Change(Graph graph, List<Tuple<TGraphNode, TGraphNode>> changes)
        {
            Dictionary<TGraphNode, TGraphNode> mapping = new Dictionary<TGraphNode, TGraphNode>();

            foreach (Tuple<TGraphNode, TGraphNode> change in changes)
            {
                _Logger.DebugFormat("Element {0} changed.", change.Item1.Identifier);

                var oldNode = change.Item1;
                // OldNode keeps a back reference so the changed copy can be traced to the version
                // it replaces.
                var newNode = new TGraphNode(change.Item2) { OldNode = oldNode };
                newNode.ClearIncoming();
                newNode.ClearOutgoing();
                newNode.DiffStatus = TGraphNode.DiffStates.Changed;

                oldNode.DiffStatus = TGraphNode.DiffStates.Deleted;
                graph.SetObsolete(oldNode);

                // Keyed by the source node from the second graph, because LinkNewNodes walks that
                // node's links, whose neighbours are also second-graph nodes.
                mapping.Add(change.Item2, newNode);
                graph.AddNode(newNode);

                // Special case for relation loops
                if (!oldNode.IsEdge && !newNode.IsEdge)
                {
                    // Edges are collected first and swapped after the loop, since removing from
                    // graph.Edges while enumerating it would throw.
                    List<Tuple<TGraphNode, TGraphNode>> relationsToDelete = new List<Tuple<TGraphNode, TGraphNode>>();
                    List<Tuple<TGraphNode, TGraphNode>> relationsToInsert = new List<Tuple<TGraphNode, TGraphNode>>();

                    foreach (Tuple<TGraphNode, TGraphNode> relation in graph.Edges)
                    {
                        // A self loop must move both ends, otherwise the checks below would
                        // produce a loop from the new node to the old one.
                        if (relation.Item1 == oldNode && relation.Item2 == oldNode)
                        {
                            relationsToDelete.Add(relation);
                            relationsToInsert.Add(new Tuple<TGraphNode, TGraphNode>(newNode, newNode));
                        }
                        else if (relation.Item1 == oldNode)
                        {
                            relationsToDelete.Add(relation);
                            relationsToInsert.Add(new Tuple<TGraphNode, TGraphNode>(newNode, relation.Item2));
                        }
                        else if (relation.Item2 == oldNode)
                        {
                            relationsToDelete.Add(relation);
                            relationsToInsert.Add(new Tuple<TGraphNode, TGraphNode>(relation.Item1, newNode));
                        }
                    }

                    foreach (Tuple<TGraphNode, TGraphNode> rel in relationsToDelete)
                    {
                        graph.Edges.Remove(rel);
                    }

                    graph.Edges.AddRange(relationsToInsert);
                }
            }

            LinkNewNodes(graph, mapping);
        }


        /// <summary>
        /// Rebuilds edges of the new copies: links between two mapped nodes join the two copies;
        /// any other link is resolved afterwards by identifier against the nodes still existing in
        /// the graph, and dropped if none matches.
        /// </summary>
        private static void LinkNewNodes(Graph graph, Dictionary<TGraphNode, TGraphNode> mapping)
        {
            List<Tuple<TGraphNode, TGraphNode>> remainingIncomings = new List<Tuple<TGraphNode, TGraphNode>>();
            List<Tuple<TGraphNode, TGraphNode>> remainingOutgoings = new List<Tuple<TGraphNode, TGraphNode>>();

            foreach (var key in mapping.Keys)
            {
                var newNode = mapping[key];

                foreach (var predecessor in key.GetIncoming())
                {
                    TGraphNode newIncoming;
                    if (mapping.TryGetValue(predecessor, out newIncoming))
                    {
                        SaveAddEdge(graph, new Tuple<TGraphNode, TGraphNode>(newIncoming, newNode));
                    }
                    else
                    {
                        // Deferred until every copy is known, so a neighbour mapped later in the
                        // loop is not wrongly taken as unmapped.
                        remainingIncomings.Add(new Tuple<TGraphNode, TGraphNode>(predecessor, newNode));
                    }
                }

                foreach (var successor in key.GetOutgoing())
                {
                    TGraphNode newOutgoing;
                    if (mapping.TryGetValue(successor, out newOutgoing))
                    {
                        SaveAddEdge(graph, new Tuple<TGraphNode, TGraphNode>(newNode, newOutgoing));
                    }
                    else
                    {
                        remainingOutgoings.Add(new Tuple<TGraphNode, TGraphNode>(newNode, successor));
                    }
                }
            }

            foreach (var incoming in remainingIncomings)
            {
                // Matched by Identifier because the predecessor belongs to the other graph and is
                // a different object from its counterpart here.
                var existingNode = graph.GetExistingNodes().FirstOrDefault(k => k.Identifier.Equals(incoming.Item1.Identifier));
                if (existingNode != null)
                    SaveAddEdge(graph, new Tuple<TGraphNode, TGraphNode>(existingNode, incoming.Item2));
            }

            foreach (var outgoing in remainingOutgoings)
            {
                var existingNode = graph.GetExistingNodes().FirstOrDefault(k => k.Identifier.Equals(outgoing.Item2.Identifier));
                if (existingNode != null)
                    SaveAddEdge(graph, new Tuple<TGraphNode, TGraphNode>(outgoing.Item1, existingNode));
            }
        }


        /// <summary>
        /// Adds the edge only if an equal tuple is not already present, so edges reached from both
        /// ends are not doubled.
        /// </summary>
        private static void SaveAddEdge(Graph graph, Tuple<TGraphNode, TGraphNode> edge)
        {
            if (!graph.Edges.Contains(edge))
            {
                graph.Edges.Add(edge);
            }
        }
    }
}
