/*
 * Exported through MEF as an IPlugin so a host can discover it; each CreateInstance call returns a
 * new LogDiffImpl.
 */
using System.ComponentModel.Composition;
using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.Diff.LogDiff
{
    [Export(typeof(IPlugin))]
    public class LogDiffPlugin : IDiffPlugin
    {
        public IDiffAlgorithm CreateInstance()
        {
            return new LogDiffImpl();
        }

        public string Name
        {
            get { return "Log diff comparison"; }
        }
    }
}
