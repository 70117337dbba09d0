using System;
using System.Collections.Generic;
using XesNet.Model;

namespace ProMiNET
{
    /// <summary>
    /// Defines a node of a process model.
    /// </summary>
    public interface INode : IComparable<INode>, IEquatable<INode>
    {
        #region properties

        /// <summary>
        /// Gets the description.
        /// </summary>
        String Description { get; }

        /// <summary>
        /// Gets the event the node stands for.
        /// </summary>
        IXEvent Event { get; }

        /// <summary>
        /// Gets the label.
        /// </summary>
        String Label { get; }

        /// <summary>
        /// Gets the node type.
        /// </summary>
        Type NodeType { get; }

        /// <summary>
        /// Gets the input bindings.
        /// </summary>
        List<List<INode>> InputBindings { get; }

        /// <summary>
        /// Gets the output bindings.
        /// </summary>
        List<List<INode>> OutputBindings { get; }

        #endregion
    }
}
