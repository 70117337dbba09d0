using System.Linq;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.Metadata.UI;
using Xunit;

namespace PMCubeExplorer.Tests.EtlUi
{
    /// <summary>
    /// The metadata editor's steps that need no window: the visitors its dimension level dialog runs.
    /// </summary>
    public class MetadataEditorTests
    {
        [Fact]
        public void EditorVisitorsExpandAndUnselectEveryDimensionAndLevel()
        {
            var dimension = new Dimension { Name = "resource", IsSelected = true };
            var team = new DimensionLevel(dimension) { Name = "team", IsSelected = true };
            var person = new DimensionLevel(dimension) { Name = "person", IsSelected = true };
            dimension.Root.AddChild(team);
            team.AddChild(person);
            // A level under two parents is visited once.
            dimension.Root.AddChild(person);
            dimension.Root.IsSelected = true;

            dimension.Accept(new ExpandAllVisitor());
            dimension.Accept(new UnselectAllVisitor());

            var elements = new AbstractDimensionLevel[] { dimension.Root, team, person };
            Assert.True(dimension.IsExpanded && elements.All(level => level.IsExpanded));
            Assert.False(dimension.IsSelected || elements.Any(level => level.IsSelected));
        }
    }
}
