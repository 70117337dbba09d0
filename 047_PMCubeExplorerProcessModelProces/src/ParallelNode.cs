using System.Runtime.Serialization;

namespace PMCubeExplorer.ProcessModel.ProcessTree
{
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
