/*
 * Callback invoked on a dependency graph node through DependencyGraphNode.Accept.
 */
namespace PMCubeExplorer.ProcessDiscovery.Model
{
    public interface IDependencyGraphNodeVisitor
    {

        void Visit(DependencyGraphNode node);
        
       
    }
}
