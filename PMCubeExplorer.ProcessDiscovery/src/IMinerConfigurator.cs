/*
 * Exposes the miner settings object for reading and replacing.
 */
namespace PMCubeExplorer.ProcessDiscovery
{
    public interface IMinerConfigurator
    {
        AbstractMinerSettings Settings { get; set; }

    }
}
