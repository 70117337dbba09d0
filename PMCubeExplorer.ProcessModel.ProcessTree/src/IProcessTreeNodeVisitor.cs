/*
 * Receives each node once, parent first, during Accept.
 */
namespace PMCubeExplorer.ProcessModel.ProcessTree
{
    public interface IProcessTreeNodeVisitor
    {
        void Visit(IProcessTreeNode node);
    }
}
