/*
 * Gathers the distinct event names of every LeafNode that Accept reaches and ignores operator
 * nodes.
 */
using System.Collections.Generic;

namespace PMCubeExplorer.ProcessModel.ProcessTree.Visitors
{
    internal class CollectUniqueIdentifiersVisitor : IProcessTreeNodeVisitor
    {
        public HashSet<string> UniqueIdentifiers { get; private set; }

        public CollectUniqueIdentifiersVisitor()
        {
            UniqueIdentifiers = new HashSet<string>();
        }

        public void Visit(IProcessTreeNode node)
        {
            if(node is LeafNode)
            {
                LeafNode leafNode = (LeafNode)node;
                // The default string equality is case-sensitive, so leaves A, B, A give {A, B},
                // but "a" and "A" count as two.
                if(! UniqueIdentifiers.Contains(leafNode.EventName))
                {
                    UniqueIdentifiers.Add(leafNode.EventName);
                }
            }
        }
    }
}
