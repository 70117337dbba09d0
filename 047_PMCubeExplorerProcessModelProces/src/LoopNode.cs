using System.Runtime.Serialization;

namespace PMCubeExplorer.ProcessModel.ProcessTree
{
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
