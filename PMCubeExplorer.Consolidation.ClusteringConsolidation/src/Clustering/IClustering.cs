using System.Collections.Generic;
using PMCubeExplorer.ProcessModel;

namespace PMCubeExplorer.Consolidation.ClusteringConsolidation.Clustering
{
    public interface IClustering
    {
        /// <summary>
        /// clusters a list of process models with DBScan or some other clustering algorithm
        /// by calculating a distance function model -> model -> double
        /// </summary>
        /// <param name="processModels">all process models that need to be clustered</param>
        /// <param name="distanceMatrix">the distance matrix</param>
        /// <returns>The clustering result object (process models + outliers)</returns>
        ClusteringResult Cluster(List<IProcessModel> processModels, double[,] distanceMatrix);
    }
}
