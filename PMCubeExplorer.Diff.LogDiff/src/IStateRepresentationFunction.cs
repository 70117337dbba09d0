/*
 * Contract for mapping a trace prefix to a State, with Init to reset.
 */
using PMCubeExplorer.DataSelection;

namespace PMCubeExplorer.Diff.LogDiff
{
    public interface IStateRepresentationFunction
    {
        State GetState(SimpleTrace tracePrefix);

        void Init();
    }
}
