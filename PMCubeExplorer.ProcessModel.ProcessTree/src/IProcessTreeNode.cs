using PMCubeExplorer.ProcessModel.ProcessTree.Visitors;
using System.Collections.Generic;

namespace PMCubeExplorer.ProcessModel.ProcessTree
{
    /// <summary>
    /// Common contract for operator and leaf nodes.
    /// </summary>
    public interface IProcessTreeNode
    {
        /// <summary>
        /// The label of the operator
        /// </summary>
        string Operator { get; }

        /// <summary>
        /// Creates a string representation of the node and its children
        /// </summary>
        string ToString(int indent);

        /// <summary>
        /// List of child nodes
        /// </summary>
        List<IProcessTreeNode> Children { get; set; }

        /// <summary>
        /// The shown implementation visits this node first, then each child in list order.
        /// </summary>
        void Accept(IProcessTreeNodeVisitor visitor);
    }
}
