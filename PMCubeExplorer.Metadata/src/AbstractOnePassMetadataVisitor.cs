using System.Collections.Generic;

namespace PMCubeExplorer.Metadata
{
    /// <summary>
    /// Hands each element on to VisitOnce only the first time it is reached, so a level under
    /// several parents is handled once.
    /// </summary>
    public abstract class AbstractOnePassMetadataVisitor : IMetadataVisitor
    {
        private readonly HashSet<AbstractMetadataElement> _Visited = new HashSet<AbstractMetadataElement>(ReferenceEqualityComparer.Instance);

        public void Visit(AbstractMetadataElement elem)
        {
            if (_Visited.Add(elem))
            {
                VisitOnce(elem);
            }
        }

        public abstract void VisitOnce(AbstractMetadataElement elem);
    }
}
