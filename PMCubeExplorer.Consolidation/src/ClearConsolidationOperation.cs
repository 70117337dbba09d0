/*
 * An operation with no plugin name and no settings; Execute reads only the input's two dimensions,
 * not its models.
 */
using PMCubeExplorer.Commons.UI.Controls;
using PMCubeExplorer.ProcessModel;

namespace PMCubeExplorer.Consolidation
{
    public class ClearConsolidationOperation : IConsolidationOperation
    {
        #region Properties

        public string PluginName { get { return string.Empty; } }

        public AbstractConsolidationSettings Settings { get { return null; } }

        #endregion

        #region Functions

        public bool[,] Execute(IProcessModel[,] inputArgs, ProgressIndicator progress)
        {
            // Rows come from dimension 0 and columns from dimension 1, so the result has the
            // input's shape; a null input throws here.
            return Commons.MatrixUtil.Init(inputArgs.GetLength(0), inputArgs.GetLength(1), true);
        }

        public string Label { get { return "Clear consolidation"; } }

        public string ToolTip { get { return "Clear consolidation"; } }

        #endregion
    }
}
