/*
 * Parallel operator node. HasParallelismVisitor detects parallelism by testing for this type, not
 * by its label.
 */
using System;
using System.Runtime.Serialization;

namespace PMCubeExplorer.ProcessModel.ProcessTree
{
    [Serializable]
    [DataContract]
    public class ParallelNode : AbstractProcessTreeNode
    {
        [IgnoreDataMember]
        public override string Operator
        {
            get
            {
                return "Parallel";
            }
        }
    }
}
