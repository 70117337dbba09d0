/*
 * Base for process tree nodes: holds the serialized child list, renders the subtree as indented
 * text, and walks visitors through the tree. Subclasses supply only the Operator label, and a
 * LeafNode also adds its event name to the text.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace PMCubeExplorer.ProcessModel.ProcessTree
{
    [Serializable]
    [DataContract]
    public abstract class AbstractProcessTreeNode : IProcessTreeNode
    {
        /// <summary>
        /// The label of the operator
        /// </summary>
        [IgnoreDataMember]
        public abstract string Operator { get; }

        /// <summary>
        /// List of child nodes
        /// </summary>
        [DataMember]
        public List<IProcessTreeNode> Children { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public AbstractProcessTreeNode()
        {
            Children = new List<IProcessTreeNode>();
        }

        /// <summary>
        /// Creates a string representation of the node and its children
        /// </summary>
        public string ToString(int indent)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(' ', indent).Append("- ").Append(this.Operator);
 
            // A Sequence root with one leaf A at indent 0 yields "- Sequence\n  - Leaf [A]", since
            // each child is rendered two spaces deeper.
            if(this is LeafNode)
            {
                builder.Append(" [" + ((LeafNode)this).EventName + "]");
            }

            foreach (IProcessTreeNode child in Children)
            {
                builder.Append("\n").Append(child.ToString(indent + 2));
            }

            return builder.ToString();
        }

        public void Accept(IProcessTreeNodeVisitor visitor)
        {
            // The node is visited before its children, so the walk is pre-order and a parent
            // always precedes its descendants.
            visitor.Visit(this);

            foreach(IProcessTreeNode child in Children)
            {
                child.Accept(visitor);
            }
        }

    }
}
