/*
 * Node and edge types of the suffix tree. An edge holds a list of events and the node it leads to.
 * A node maps the first event of each outgoing edge to that edge, and keeps a suffix link, the
 * indices of traces that reach it, and a counter raised by the tree's update step. addRef spreads
 * a trace index along the chain of suffix links. nodeNumber is taken from a static counter and is
 * used only in console output.
 */
using System;
using System.Collections.Generic;

using PMCubeExplorer.DataSelection;

namespace PMCubeExplorer.ProcessModel.ChangeTree
{
    class STEdge
    {
        public List<SimpleEvent> label { get; set; }
        public STNode dest { get; set; }
        public STEdge(List<SimpleEvent> _label, STNode _dest)
        {
            label = _label;
            dest = _dest;
        }
    }
    class STNode
    {
        #region Debugging variables
        /// <summary>
        /// Static, so numbering continues across all suffix trees created in the process.
        /// </summary>
        public static int globalNodeNumber = 0;
        public int nodeNumber;
        #endregion

        /// <summary>
        /// Edges are keyed by their first event, so lookups depend on SimpleEvent's equality.
        /// </summary>
        public Dictionary<SimpleEvent, STEdge> edges { get; set; }
        public List<int> data { get; set; }
        public STNode suffixNode { get; set; }
        public int count { get; set; }

        public STNode()
        {
            edges = new Dictionary<SimpleEvent, STEdge>();
            suffixNode = null;
            data = new List<int>();
            count = 0;
            nodeNumber = globalNodeNumber;
            globalNodeNumber++;
        }

        public void incrementCounter()
        {
            count = count + 1;
        }

        public STEdge getEdge(SimpleEvent c)
        {
            STEdge edge;
            edges.TryGetValue(c, out edge);
            return edge;
        }

        /// <summary>
        /// Overwrites any edge with the same key, which is how a split replaces an edge with its
        /// shortened first part.
        /// </summary>
        public void addEdge(SimpleEvent c, STEdge e)
        {
            edges[c] = e;
        }

        /// <summary>
        /// Records a trace index once, then walks the suffix-link chain and adds it to each linked
        /// node. The walk stops at the first node that already has the index. Example: with links
        /// n→m→k, where k already holds 3, addRef(3) on n adds 3 to n and m only.
        /// </summary>
        public void addRef(int index)
        {
            if (data.IndexOf(index) != -1)
            {
                return;
            }
            data.Add(index);
            for (STNode snp = suffixNode; snp != null; snp = snp.suffixNode)
            {
                if (snp.data.IndexOf(index) != -1)
                {
                    return;
                }
                snp.addRef(index);
            }
        }
    }
}
