/*
 * Base for miners: stores the typed settings passed at construction so subclasses can read them
 * while implementing GenerateModel.
 */
namespace PMCubeExplorer.ProcessDiscovery
{
    public abstract class AbstractMiner<T> : IMiner
        where T : AbstractMinerSettings
    {

        protected T Settings { get; set; }

        public AbstractMiner(T settings)
        {
            Settings = settings;
        }
        
        public abstract ProcessModel.IProcessModel GenerateModel(DataSelection.ILogMetrics metrics);
    }
}
