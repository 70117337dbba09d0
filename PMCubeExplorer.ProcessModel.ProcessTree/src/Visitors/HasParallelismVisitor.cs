/*
 * Records whether Accept reached any ParallelNode; the flag starts false and stays true once set,
 * even if later nodes are not parallel.
 */
namespace PMCubeExplorer.ProcessModel.ProcessTree.Visitors
{
    internal class HasParallelismVisitor : IProcessTreeNodeVisitor
    {
        public bool HasParallelism { get; private set; }

        public HasParallelismVisitor()
        {
            HasParallelism = false;
        }

        public void Visit(IProcessTreeNode node)
        {
           if(node is ParallelNode)
            {
                HasParallelism = true;
            }
        }
    }
}
