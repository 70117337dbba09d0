using System;
using PMCubeExplorer.ProcessModel.ProcessTree.Visitors;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace PMCubeExplorer.ProcessModel.ProcessTree
{
    /// <summary>
    /// Process model held as a single root node. Every query walks the tree from RootNode.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ProcessTree : AbstractProcessModel
    {
        /// <summary>
        /// The root node of the tree
        /// </summary>
        [DataMember]
        public IProcessTreeNode RootNode { get; set; }

        /// <summary>
        /// Constructs a process tree with a null root node
        /// </summary>
        public ProcessTree()
            : base()
        {
        }
        
        /// <summary>
        /// Constructs a process tree with a given root node
        /// </summary>
        /// <param name="rootNode"></param>
        public ProcessTree(IProcessTreeNode rootNode)
            : base()
        { 
            RootNode = rootNode;
        }

        /// <summary>
        /// Deserialisation constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public ProcessTree(SerializationInfo info, StreamingContext context)
            : base()
        {
            // Reads the entries "Name" and "RootNode". A missing entry throws
            // SerializationException, and a root that is not an IProcessTreeNode fails the cast.
            Label = info.GetString("Name");
            RootNode = (IProcessTreeNode)info.GetValue("RootNode", typeof(IProcessTreeNode));
        }

        /// <summary>
        /// Checks if the model contains a loop
        /// </summary>
        public override bool HasLoops()
        {
            // A new visitor is needed per call because its flag is never reset.
            HasLoopVisitor visitor = new HasLoopVisitor();
            // RootNode must be set. The parameterless constructor leaves it null, and these
            // queries then throw NullReferenceException.
            RootNode.Accept(visitor);
            return visitor.HasLoop;
        }

        /// <summary>
        /// Checks if the model contains parallelism
        /// </summary>
        public override bool HasParallelism()
        {
            HasParallelismVisitor visitor = new HasParallelismVisitor();
            RootNode.Accept(visitor);
            return visitor.HasParallelism;
        }

        /// <summary>
        /// Counts the number of event nodes
        /// </summary>
        public override int NumberOfEventNodes()
        {
            CountEventsVisitor visitor = new CountEventsVisitor();
            RootNode.Accept(visitor);
            return visitor.Count - 2;
        }

        /// <summary>
        /// The unique event names
        /// </summary>
        [IgnoreDataMember]
        public override HashSet<string> UniqueEventIdentfiers
        {
            get
            {
                // Each read walks the whole tree and returns a new set, so changing that set does
                // not affect the model.
                CollectUniqueIdentifiersVisitor visitor = new CollectUniqueIdentifiersVisitor();
                RootNode.Accept(visitor);
                return visitor.UniqueIdentifiers;
            }
        }

        [IgnoreDataMember]
        public override int NumberOfActivities
        {
            get
            {
                // Same value as NumberOfEventNodes, recomputed on every read.
                return NumberOfEventNodes();
            }
        }
    }
}
