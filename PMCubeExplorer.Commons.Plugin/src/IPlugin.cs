/*
 * Contract each plugin must meet: a Name that callers use to look it up.
 */
namespace PMCubeExplorer.Commons.Plugin
{
    public interface IPlugin
    {
        string Name { get; }
    }
}
