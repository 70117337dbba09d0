/*
 * Groups models by density, using a precomputed distance matrix in place of coordinates. Every
 * model starts UNCLASSIFIED. Cluster walks the models in order, and each unclassified one seeds
 * ExpandCluster, which marks it NOISE or grows a cluster from it. The labels are then regrouped
 * into lists. CurrentClusterId lives on the instance, so ids keep counting across calls; only the
 * grouping reaches the result.
 */
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.ProcessModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace PMCubeExplorer.Consolidation.ClusteringConsolidation.Clustering
{
    /// <summary>
    /// Implementation of the DBSCAN algorithm.
    /// </summary>
    public class Dbscan : IClustering
    {
        private const int NOISE = -1;
        private const int UNCLASSIFIED = -2;
        /// <summary>
        /// Starts at -1, so the first NextId returns 0.
        /// </summary>
        private int CurrentClusterId { get; set; }

        
        /// <summary>
        /// Epsilon neighborhood radius
        /// </summary>
        private double Eps { get; set; }
        /// <summary>
        /// Number representing the minimum of neighbors
        /// </summary>
        private int MinPoints { get; set; }


        public Dbscan(double eps, int minPoints)
        {
            Eps = eps;
            MinPoints = minPoints;
            CurrentClusterId = -1;
        }

        private int NextId()
        {
            CurrentClusterId++;
            return CurrentClusterId;
        }

        public ClusteringResult Cluster(List<IProcessModel> models, double[,] distanceMatrix)
        {
            var clusterIds = new Dictionary<IProcessModel, int>();
            foreach (var model in models) {
                clusterIds.Add(model, UNCLASSIFIED);
            }

            // A fresh id is taken only after a successful expansion, so a seed that turns out to
            // be noise does not use up an id.
            int clusterId = NextId();

            for (int i = 0; i < models.Count; i++) {
                IProcessModel current = models[i];
                // Models already labelled, including noise, are not used as seeds again, but a
                // later expansion can still pull noise into a cluster.
                if (clusterIds[current] == UNCLASSIFIED && ExpandCluster(models, i, clusterId, distanceMatrix, clusterIds)) {
                    clusterId = NextId();
                }
            }

            return CreateClusteringResult(clusterIds);
        }

        private ClusteringResult CreateClusteringResult(Dictionary<IProcessModel, int> clusterIds)
        {
            ClusteringResult clusteringResult = new ClusteringResult();
            clusteringResult.Outliers.AddRange(clusterIds.Keys.Where(key => clusterIds[key] == NOISE));
            RemoveFromDictionary(clusterIds, clusteringResult.Outliers);
            // Repeatedly takes the id of any remaining model, gathers every model sharing it, and
            // removes them, until the dictionary is empty; cluster order follows dictionary
            // enumeration.
            while (clusterIds.Any()) {
                int nextClusterId = clusterIds[clusterIds.Keys.First()];
                 List< IProcessModel> cluster = clusterIds.Keys.Where(key => clusterIds[key] == nextClusterId).ToList();
                 clusteringResult.Clusters.Add(cluster);
                 RemoveFromDictionary(clusterIds, cluster);
            }

            return clusteringResult;
        }

        private void RemoveFromDictionary(Dictionary<IProcessModel, int> dictionary, IEnumerable<IProcessModel> toRemove)
        {
            foreach(var item in toRemove) {
                dictionary.Remove(item);
            }
        }

        private bool ExpandCluster(List<IProcessModel> models, int indexOfCell, int clusterId, double[,] distanceMatrix, Dictionary<IProcessModel, int> clusterIds)
        {
            List<IProcessModel> neighborHoods = CreateEpsNeighborhoods(indexOfCell, models, distanceMatrix);

            // The neighbourhood excludes the model itself, so MinPoints counts other models; with
            // MinPoints 2, a model needs two others within Eps.
            if (neighborHoods.Count < MinPoints) {
                clusterIds[models[indexOfCell]] = NOISE;
                return false;
            }

            // assign cluster id
            clusterIds[models[indexOfCell]] = clusterId;
            // Every direct neighbour takes this id, whatever label it had before.
            foreach (var model in neighborHoods) {
                clusterIds[model] = clusterId;
            }

            // Works as a queue. A member whose own neighbourhood reaches MinPoints spreads the
            // cluster to its unclassified or noise neighbours, while noise neighbours only join as
            // border points. Each unclassified member appends the whole neighbourhood, so
            // duplicates can appear, but a model stops being unclassified once labelled, so
            // additions stop and the loop ends.
            while (neighborHoods.Any()) {
                var current = neighborHoods.First();
                var advancedNeighborhood = CreateEpsNeighborhoods(models.IndexOf(current), models, distanceMatrix);

                if (advancedNeighborhood.Count >= MinPoints) {
                    for (int i = 0; i < advancedNeighborhood.Count; i++) {
                        var model = advancedNeighborhood[i];
                        if (clusterIds[model] == UNCLASSIFIED || clusterIds[model] == NOISE) {
                            if (clusterIds[model] == UNCLASSIFIED) {
                                neighborHoods.AddRange(advancedNeighborhood);
                            }
                            clusterIds[model] = clusterId;
                        }
                    }
                }
                // Remove drops the first occurrence, which is the entry just processed.
                neighborHoods.Remove(current);
            }

            return true;
        }

        private List<IProcessModel> CreateEpsNeighborhoods(int indexOfCurrentCell, List<IProcessModel> models, double[,] distanceMatrix)
        {
            List<IProcessModel> neighborhood = new List<IProcessModel>();
            for(int i = 0; i < models.Count; i++) {
                // The limit is inclusive, so with Eps 0.1 a distance of exactly 0.1 counts as a
                // neighbour.
                if (indexOfCurrentCell != i && distanceMatrix[i, indexOfCurrentCell] <= Eps) {
                    neighborhood.Add(models[i]);
                }
            }

            return neighborhood;
        }
    }
}
