using System.Collections.Generic;
using System.Linq;

namespace PMCubeExplorer.Consolidation.ClusteringConsolidation
{
    /// <summary>
    /// Settings for the clustering algorithm
    /// </summary>
    public enum ClusteringMode
    {
        /// <summary>
        /// Model which is typical for a cluster is determined by minimizing the distance to
        /// all other process models in that cluster.
        /// </summary>
        ClusterRepresentativesOnly,

        /// <summary>
        /// model which is typcal for a cluster is determined by minimizing the distance to
        /// all other process models in that cluster. additionally, all outliers are padded in.
        /// </summary>
        ClusterRepresentativesAndOutliers,

        /// <summary>
        /// removes all non-outliers from selection, drops consolidation if final selection == empty
        /// </summary>
        OutliersOnly
    }

    /// <summary>
    /// interface which is used to determine a typical model for a cluster
    /// </summary>
    internal interface IRepresentativeSelection
    {
        /// <summary>
        /// Returns one typical model for each cluster in the result. How the model is chosen
        /// depends on the implementation.
        /// </summary>
        List<PMCubeExplorer.ProcessModel.IProcessModel> SelectRepresentatives(ClusteringResult result);
    }

    /// <summary>
    /// callback for publishing clustering results
    /// </summary>
    /// <param name="result"></param>
    delegate void SetClusteringResultCallback(ClusteringResult result);
}
