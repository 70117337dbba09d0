using System;

namespace PMCubeExplorer.ProcessModel.ProcessTree
{
    [Serializable]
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
