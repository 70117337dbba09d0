using System.ComponentModel.Composition;
using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.Diff.Snapshot
{
    /// <summary>
    /// Exported as IPlugin so MEF discovery picks it up; the class itself can stay internal.
    /// </summary>
    [Export(typeof(IPlugin))]
    class SnapshotDiffPlugin : IDiffPlugin
    {
        /// <summary>
        /// Gets the name of the plugin.
        /// </summary>
        public string Name
        {
            get { return "Snapshot"; }
        }


        /// <summary>
        /// Creates the instance.
        /// </summary>
        /// <returns>A new snapshot diff algorithm.</returns>
        public IDiffAlgorithm CreateInstance()
        {
            // A fresh algorithm per call; SnapshotDiff holds no state, so instances are
            // interchangeable.
            return new SnapshotDiff();
        }
    }
}
