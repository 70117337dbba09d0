/*
 * Loop operator node. HasLoopVisitor detects loops by testing for this type, not by its label.
 */
using System;
using System.Runtime.Serialization;

namespace PMCubeExplorer.ProcessModel.ProcessTree
{
    [Serializable]
    [DataContract]
    public class LoopNode : AbstractProcessTreeNode
    {
        [IgnoreDataMember]
        public override string Operator
        {
            get
            {
                return "Loop";
            }
        }
    }
}
