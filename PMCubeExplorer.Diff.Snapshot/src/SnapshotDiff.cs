using PMCubeExplorer.GraphModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PMCubeExplorer.Diff.Snapshot
{

    /// <summary>
    /// This is a simple diff algorithm, which checks for existence and equality of a given node.
    /// </summary>
    public class SnapshotDiff : IModelDiffAlgorithm
    {
        #region IDiffAlgorithm methods

        /// <summary>
        /// Gets the name of the diff algorithm.
        /// </summary>
        public string Name
        {
            get { return "Snapshot Diff"; }
        }


        /// <summary>
        /// <para>Compares two graph objects to each other.</para>
        /// <para>
        /// The resulting info is a list which
        /// contains the new elements as duo <c>(element, DiffStates.Added)</c>,
        /// the changed elements as duo <c>(oldElement, DiffStates.Changed)</c> and
        /// the deleted elements as duo <c>(element, DiffStates.Deleted)</c>.
        /// </para>
        /// </summary>
        /// <param name="graph1">The first graph.</param>
        /// <param name="graph2">The second graph.</param>
        /// <returns>A list of difference information.</returns>
        public Dictionary<TGraphNode, TGraphNode.DiffStates> Compare(Graph graph1, Graph graph2)
        {
            /////
            // 1. Get the graph elements
            /////

            Dictionary<string, TGraphNode> elementsGraph1 = new Dictionary<string, TGraphNode>();
            // Identifiers must be unique within each graph; Add throws on a duplicate.
            Dictionary<string, TGraphNode> elementsGraph2 = new Dictionary<string, TGraphNode>();
            Dictionary<TGraphNode, TGraphNode.DiffStates> resultList = new Dictionary<TGraphNode, TGraphNode.DiffStates>();

            // read the graph elements of the first graph
            foreach (var key in graph1.GetExistingNodes())
            {
                elementsGraph1.Add(key.Identifier, key);
            }

            // read the graph elements of the second graph
            foreach (var key in graph2.GetExistingNodes())
            {
                elementsGraph2.Add(key.Identifier, key);
            }

            /////
            // 2. Compare the sets and fill the result list
            /////

            List<TGraphNode> deletedNodes = elementsGraph1.Keys.Where(k => !elementsGraph2.ContainsKey(k)).Select(k => elementsGraph1[k]).ToList();
            // Present only in graph2, so graph2 is the newer graph.
            List<TGraphNode> addedNodes = elementsGraph2.Keys.Where(k => !elementsGraph1.ContainsKey(k)).Select(k => elementsGraph2[k]).ToList();
            // Nodes of graph1 whose identifier also exists in graph2; the entries are graph1
            // nodes.
            List<TGraphNode> commonNodes = elementsGraph1.Values.Except(deletedNodes).ToList();

            List<TGraphNode> changed = new List<TGraphNode>();

            // see if each common element has changed
            foreach (var remEl in commonNodes)
            {
                // Uses the node's own Equals, so what counts as changed is defined by TGraphNode.
                if (!remEl.Equals(elementsGraph2[remEl.Identifier]))
                {
                    changed.Add(remEl);
                }
            }

            // fill the resulting diff list
            foreach (var item in addedNodes)
            {
                resultList.Add(item, TGraphNode.DiffStates.Added);
            }

            foreach (var item in changed)
            {
                resultList.Add(item, TGraphNode.DiffStates.Changed);
            }

            foreach (var item in deletedNodes)
            {
                resultList.Add(item, TGraphNode.DiffStates.Deleted);
            }

            return resultList;
        }


        /// <summary>
        /// Applies the changeLog from the given <see cref="Compare"/> method.
        /// This will carry out all changes. The "add" will be added to the first graph,
        /// the "changed" elements will be updated with the values of the new elements
        /// and the deleted elements will be deleted.
        /// </summary>
        /// <param name="graph1">The first graph.</param>
        /// <param name="graph2">The second graph.</param>
        /// <param name="changeLog">The changeLog information (from the Compare method).</param>
        /// <returns>A new graph object, containing all diff data.</returns>
        public Graph ApplyChangeLog(Graph graph1, Graph graph2, Dictionary<TGraphNode, TGraphNode.DiffStates> changeLog)
        {
            // create a copy of graph1 to prevent any global state changes
            var result = new Graph(graph1);

            // fill lists by status
            List<TGraphNode> deleted = new List<TGraphNode>();
            // Keys are used only for their Identifier, so each node is looked up again in the
            // graph it belongs to.
            List<TGraphNode> added = new List<TGraphNode>();
            List<Tuple<TGraphNode, TGraphNode>> changed = new List<Tuple<TGraphNode, TGraphNode>>();

            foreach (var item in changeLog)
            {
                switch (item.Value)
                {
                    case TGraphNode.DiffStates.Deleted:
                        // Looked up in the copy, not graph1, so the copy's own node is marked and
                        // graph1 is left untouched.
                        deleted.Add(result.GetExistingElement(item.Key.Identifier));
                        break;
                    case TGraphNode.DiffStates.Added:
                        added.Add(graph2.GetExistingElement(item.Key.Identifier));
                        break;
                    case TGraphNode.DiffStates.Changed:
                        changed.Add(new Tuple<TGraphNode, TGraphNode>(result.GetExistingElement(item.Key.Identifier), graph2.GetExistingElement(item.Key.Identifier)));
                        break;
                }
            }

            // let the changeOps apply the changes
            ChangeOperations.Delete(result, deleted);
            // Delete, then Change, then Add; Add relinks by looking for existing nodes, so it runs
            // last to see the copies Change has added.
            ChangeOperations.Change(result, changed);
            ChangeOperations.Add(result, added);

            // final relinking of nodes
            result.RelinkNodes(true);

            // return the result
            return result;
        }

        #endregion // IDiffAlgorithm methods
    }
}
