/*
 * A process model whose content is one tree that starts at a node labelled "root". Its overrides
 * of the abstract model's queries return fixed values: no loops, no parallelism, zero event nodes,
 * zero activities and an empty identifier set. The nodes themselves carry the data.
 */
using System;
using System.Collections.Generic;
using PMCubeExplorer.Commons.Plugin;
using System.ComponentModel.Composition;
using System.Runtime.Serialization;
using PMCubeExplorer.DataSelection;

namespace PMCubeExplorer.ProcessModel.ChangeTree
{
    /// <summary>
    /// Serializable lets the plugin's BinaryFormatter write the whole node graph.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    public class ChangeTree : AbstractProcessModel
    {
        public override bool HasLoops()
        {
            return false;
        }

        public override bool HasParallelism()
        {
            return false;
        }

        public override int NumberOfEventNodes()
        {
            return 0;
        }

        /// <summary>
        /// Returns a new empty set on each get.
        /// </summary>
        public override HashSet<string> UniqueEventIdentfiers
        {
            get { return new HashSet<string>(); }
        }

        public override int NumberOfActivities
        {
            get { return 0; }
        }

        public CTNode root { get; set; }

        /// <summary>
        /// Creates the root at once, so root is never null on a newly built tree.
        /// </summary>
        public ChangeTree()
        {
            root = new CTNode("root");
        }
    }
}
