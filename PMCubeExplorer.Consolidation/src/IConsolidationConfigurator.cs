/*
 * Declares a configurator that exposes its current settings and can be reset.
 */
namespace PMCubeExplorer.Consolidation
{
    public interface IConsolidationConfigurator
    {
        AbstractConsolidationSettings Settings { get; }

        void Reset();
    }
}
