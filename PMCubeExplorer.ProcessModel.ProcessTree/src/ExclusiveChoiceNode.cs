/*
 * Operator node for exclusive choice; it adds only its label, which ToString prints.
 */
using System;
using System.Runtime.Serialization;

namespace PMCubeExplorer.ProcessModel.ProcessTree
{
    [Serializable]
    [DataContract]
    public class ExclusiveChoiceNode : AbstractProcessTreeNode
    {
        [IgnoreDataMember]
        public override string Operator
        {
            get
            {
                return "Exclusive Choice";
            }
        }
    }
}
