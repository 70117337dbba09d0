using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.Diff
{
    /// <summary>
    /// A diff plug-in; CreateInstance gives a new algorithm object on each call.
    /// </summary>
    public interface IDiffPlugin : IPlugin
    {
        IDiffAlgorithm CreateInstance();
    }
}
