using PMCubeExplorer.ProcessModel;

namespace PMCubeExplorer.Consolidation.ClusteringConsolidation.Metric
{
    public interface IDistanceMetric
    {
        /// <summary>
        /// calculates distance between two models
        /// </summary>
        double Distance(IProcessModel model1, IProcessModel model2);

        /// <summary>
        /// initializes the data structures used by the metric
        /// </summary>
        void Init(IProcessModel[,] processModels);
    }
}
