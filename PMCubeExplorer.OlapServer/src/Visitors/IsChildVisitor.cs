/*
 * Checks whether a given level is among the elements a traversal passes to Visit, setting IsChild
 * when an element is that same level.
 */
using PMCubeExplorer.Metadata;

namespace PMCubeExplorer.OlapServer.Visitors
{
    internal class IsChildVisitor : IMetadataVisitor
    {
        private AbstractDimensionLevel SearchedLevel { get; set; }
        public bool IsChild { get; private set; }

        public IsChildVisitor(AbstractDimensionLevel searchedLevel)
        {
            SearchedLevel = searchedLevel;
        }

        public void Visit(AbstractMetadataElement elem)
        {
            //Test for child
            if (elem is AbstractDimensionLevel)
            {
                var level = elem as AbstractDimensionLevel;

                // Once set, IsChild is never cleared, so later non-matching elements cannot undo a
                // match.
                if (level == SearchedLevel)
                {
                    IsChild = true;
                }
            }
        }
    }
}
