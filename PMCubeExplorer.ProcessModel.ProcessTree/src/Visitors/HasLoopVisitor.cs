/*
 * Records whether Accept reached any LoopNode; the flag starts false and, once set, stays true for
 * the rest of the walk.
 */
namespace PMCubeExplorer.ProcessModel.ProcessTree.Visitors
{
    internal class HasLoopVisitor : IProcessTreeNodeVisitor
    {
        public bool HasLoop { get; private set; }

        public HasLoopVisitor()
        {
            HasLoop = false;
        }

        public void Visit(IProcessTreeNode node)
        {
           if(node is LoopNode)
            {
                HasLoop = true;
            }
        }
    }
}
