/*
 * Sequence operator node; Operator has no DataMember, so DataContract serialization leaves it out.
 */
using System;
using System.Runtime.Serialization;

namespace PMCubeExplorer.ProcessModel.ProcessTree
{
    [Serializable]
    [DataContract]
    public class SequenceNode : AbstractProcessTreeNode
    {
        public override string Operator
        {
            get
            {
                return "Sequence";
            }
        }
    }
}
