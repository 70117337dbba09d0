using System.Runtime.Serialization;

namespace PMCubeExplorer.ProcessModel.ProcessTree
{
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
