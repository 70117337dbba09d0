/*
 * A tree node that holds a label, a count and its child nodes. next_instances is left out of
 * binary serialization, so after a BinaryFormatter load it is null, because that formatter runs no
 * constructor.
 */
using System;
using PMCubeExplorer.DataSelection;
using System.Collections.Generic;

namespace PMCubeExplorer.ProcessModel.ChangeTree
{
    [Serializable]
    public class CTNode
    {
        public string label { get; set; }
        public int count { get; set; }
        public List<CTNode> children { get; set; }
        /// <summary>
        /// Traces that continue from this node; the miner's working list, not saved with the model.
        /// </summary>
        [field: NonSerialized]
        public List<SimpleTrace> next_instances { get; set; }

        /// <summary>
        /// Starts with an empty label and a zero count.
        /// </summary>
        public CTNode()
        {
            label = "";
            count = 0;
            children = new List<CTNode>();
            next_instances = new List<SimpleTrace>();
        }

        /// <summary>
        /// Both constructors create fresh empty lists, so callers can add children and traces
        /// without null checks.
        /// </summary>
        public CTNode(string _label)
        {
            label = _label;
            count = 0;
            children = new List<CTNode>();
            next_instances = new List<SimpleTrace>();
        }
    }
}
