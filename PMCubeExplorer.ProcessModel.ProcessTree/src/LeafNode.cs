using System;
using System.Runtime.Serialization;

namespace PMCubeExplorer.ProcessModel.ProcessTree
{
    /// <summary>
    /// Holds an event name, which ToString(int) appends in brackets after the "Leaf" label.
    /// </summary>
    [Serializable]
    [DataContract]
    public class LeafNode : AbstractProcessTreeNode
    {
        /// <summary>
        /// Leaf nodes contain a label
        /// </summary>
        [DataMember]
        public string EventName { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eventName"></param>
        public LeafNode(string eventName)
            : base()
        {
            // A null name is stored as given, and the unique-name set then holds null as one
            // entry.
            EventName = eventName;
        }

        /// <summary>
        /// The label of the leaf operator
        /// </summary>
        [IgnoreDataMember]
        public override string Operator
        {
            get
            {
                return "Leaf";
            }
        }

        /// <summary>
        /// Object.ToString is unchanged here. The indented tree text comes from ToString(int).
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }
    }
}
