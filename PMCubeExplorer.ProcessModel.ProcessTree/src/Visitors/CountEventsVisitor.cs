/*
 * Tallies leaf nodes that have a non-empty event name; the caller passes nodes to Visit one at a
 * time and reads Count afterward.
 */
using System;

namespace PMCubeExplorer.ProcessModel.ProcessTree.Visitors
{
    class CountEventsVisitor : IProcessTreeNodeVisitor
    {
        public int Count { get; private set; }

        public CountEventsVisitor()
        {
            Count = 0;
        }

        public void Visit(IProcessTreeNode node)
        {
            // Non-leaf nodes and leaves with a null or empty name are skipped.
            if (node is LeafNode && !String.IsNullOrEmpty((node as LeafNode).EventName))
            {
                Count++;
            }
        }
    }
}
