using System.Collections.Generic;
using System.Linq;
using PMCubeExplorer.Commons;
using PMCubeExplorer.ProcessModel;

namespace PMCubeExplorer.Consolidation.ClusteringConsolidation
{
    class MinAverageDistanceSelection : IRepresentativeSelection
    {
        /// <summary>
        /// needed for mapping calculated clusters to weights
        /// </summary>
        private double[,] DistanceMatrix { get; set; }

        /// <summary>
        /// maps process models to indexes in distanceMatrix
        /// </summary>
        private Dictionary<IProcessModel, int> IndexMap { get; set; }

        /// <summary>
        /// initializes a representative selection object with the index mapping and the distance
        /// matrix
        /// </summary>
        /// <param name="distanceMatrix"></param>
        /// <param name="models"></param>
        internal MinAverageDistanceSelection(double[,] distanceMatrix, List<IProcessModel> models)
        {   
            // The matrix is kept by reference. Row and column i must belong to models[i]. Passing
            // a model twice makes Add throw.
            DistanceMatrix = distanceMatrix;
            IndexMap = new Dictionary<IProcessModel, int>();

            // create index map
            for (int i = 0; i < models.Count; i++)
                IndexMap.Add(models[i], i);
        }

        /// <summary>
        /// calculates the model wighting for each cluster and chooses the ones with the
        /// minimum weight
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public List<IProcessModel> SelectRepresentatives(ClusteringResult result)
        {
            List<IProcessModel> representatives = new List<IProcessModel>();

            // Each cluster yields exactly one representative, in cluster order. An empty cluster
            // adds null.
            foreach (List<IProcessModel> cluster in result.Clusters)
            {
                // get average distance to all other models in cluster
                double minDist = double.MaxValue;
                IProcessModel representative = null;
                foreach (IProcessModel model in cluster)
                {                    
                    // The candidate's own distance (normally zero) is included, so the divisor is
                    // the full cluster size. For example, distances 0, 0.2 and 0.4 average to 0.2.
                    double dist = AverageDistance(model, cluster);
                    // The strict comparison keeps the first model among equally central ones. A
                    // NaN average never wins.
                    if (dist < minDist)
                    {
                        minDist = dist;
                        representative = model;
                    }
                }

                // representative is the most central model
                representatives.Add(representative);
            }

            return representatives;
        }

        /// <summary>
        /// calculates the average distance beween the model and all other models in the cluster including the model itself
        /// </summary>
        /// <param name="model"></param>
        /// <param name="cluster"></param>
        /// <returns></returns>
        private double AverageDistance(IProcessModel model, List<IProcessModel> cluster)
        {
            double distance = 0;
            int index1 = IndexMap[model];
            foreach (IProcessModel model2 in cluster)
            {
                // A cluster member that was not in the models passed to the constructor throws
                // KeyNotFoundException.
                int index2 = IndexMap[model2];
                // add distance from model to another model of cluster
                distance += DistanceMatrix[index1, index2];
            }

            // calculate average
            return distance / cluster.Count;
        }
        
    }
}
