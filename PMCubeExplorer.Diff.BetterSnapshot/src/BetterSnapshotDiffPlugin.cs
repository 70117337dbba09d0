/*
 * Exposes the Better Snapshot algorithm as a plugin, exported through MEF as IPlugin.
 */
using System;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.GraphModel;
using System.ComponentModel.Composition;

namespace PMCubeExplorer.Diff.BetterSnapshot
{
    [Export(typeof(IPlugin))]
    public class BetterSnapshotDiffPlugin : IDiffPlugin
    {
        #region IPlugin Members

        public String Name { get { return "Better Snapshot"; } }

        /// <summary>
        /// Each call returns a new BetterSnapshotDiff.
        /// </summary>
        public IDiffAlgorithm CreateInstance() { return new BetterSnapshotDiff(); }

        #endregion
    }
}
