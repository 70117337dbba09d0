/*
 * Describes a labelled, tooltipped operation that maps an input to an output while reporting to a
 * ProgressIndicator.
 */
using PMCubeExplorer.Commons.UI.Controls;

namespace PMCubeExplorer.Commons.Operation
{
    public interface IOperation<in I, out O>
    {
        O Execute(I inputArgs, ProgressIndicator progress);
        string Label { get; }
        string ToolTip { get; }
    }
}
