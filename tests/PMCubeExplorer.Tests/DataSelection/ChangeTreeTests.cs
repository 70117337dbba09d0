using System.IO;
using System.Linq;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.ProcessModel.ChangeTree;
using Xunit;

namespace PMCubeExplorer.Tests.DataSelection
{
    public class ChangeTreeTests
    {
        [Fact]
        public void AChangeTreeOfACellsTracesIsSavedAndReadBackThroughItsPlugin()
        {
            var traces = LogMetricsTests.Cell("a b", "a b", "a c").SimpleEventLog.Keys.ToList();

            // the tree the change-tree miner lays out: shared prefixes share nodes, leaves count the cases
            var tree = new ChangeTree { Label = "Berlin, All" };
            var a = new CTNode("a");
            a.next_instances.AddRange(traces);
            tree.root.children.Add(a);
            a.children.Add(new CTNode("b") { count = 2 });
            a.children.Add(new CTNode("c") { count = 1 });

            var plugin = new IProcessModelPlugin[] { new ChangeTreePlugin() }.GetPluginByFileExtension(".ct");
            var file = Path.GetTempFileName() + ".ct";
            try
            {
                plugin.Serialize(file, tree);
                var loaded = (ChangeTree)plugin.Deserialize(file);

                Assert.Equal("Berlin, All", loaded.Label);
                Assert.Equal("root", loaded.root.label);
                var loadedA = loaded.root.children.Single();
                Assert.Equal(new[] { "b:2", "c:1" }, loadedA.children.Select(n => n.label + ":" + n.count));
                Assert.Null(loadedA.next_instances);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
