/*
 * Reduces a matrix of process models to a same-shaped mask marking the models to keep. It picks a
 * metric plugin by the runtime type of the first non-null model, computes all pairwise distances,
 * and clusters the models with DBSCAN. It then selects cluster representatives, outliers or both,
 * according to the mode. The full result goes to the settings callback on the UI thread before the
 * mask is built.
 */
using PMCubeExplorer.Commons;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.Consolidation.ClusteringConsolidation.Clustering;
using PMCubeExplorer.Consolidation.ClusteringConsolidation.Metric;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace PMCubeExplorer.Consolidation.ClusteringConsolidation
{
    public class ClusteringConsolidator : IConsolidator
    {

        private ClusteringConsolidationSettings ClusteringConsolidationSettings { get; set; }

        public ClusteringConsolidator(ClusteringConsolidationSettings clusteringConsolidationSettings)
        {
            this.ClusteringConsolidationSettings = clusteringConsolidationSettings ?? new ClusteringConsolidationSettings();
        }

        public bool[,] Consolidate(IProcessModel[,] processModels)
        {
            // Throws ArgumentException when every cell is null.
            Type type = GetTypeOfCells(processModels);
            CausalBehaviouralProfileMetric metric = PluginManager.Instance.GetPlugins<ICausalBehaviouralProfileMetricPlugin>().GetPlugin(type).CreateMetric();
            metric.Init(processModels);

            // This list order fixes each model's index in the distance matrix and in
            // result.AllModels.
            List<IProcessModel> processModelList = MatrixUtil.ToList(processModels);
            double[,] distanceMatrix = CreateDistanceMatrix(processModelList, metric);

            // A new instance per call, so cluster ids start at 0 every time.
            IClustering clustering = new Dbscan(ClusteringConsolidationSettings.Eps, ClusteringConsolidationSettings.MinPoints);
            ClusteringResult result = clustering.Cluster(processModelList, distanceMatrix);
            result.DistanceMatrix = distanceMatrix;
            result.AllModels = processModelList;
            var selectedModels = new HashSet<IProcessModel>();

            // Both modes fill Representatives. In OutliersOnly mode it stays empty, and the
            // exporter then writes cluster lines without a representative.
            if (ClusteringConsolidationSettings.Result == ClusteringMode.ClusterRepresentativesAndOutliers
                || ClusteringConsolidationSettings.Result == ClusteringMode.ClusterRepresentativesOnly) {
                MinAverageDistanceSelection selection = new MinAverageDistanceSelection(distanceMatrix, processModelList);
                var representatives = selection.SelectRepresentatives(result);
                selectedModels.UnionWith(representatives);
                result.Representatives.AddRange(representatives);
            }
            if (ClusteringConsolidationSettings.Result == ClusteringMode.ClusterRepresentativesAndOutliers
                || ClusteringConsolidationSettings.Result == ClusteringMode.OutliersOnly) {
                // The set merges any model that is both a representative and an outlier.
                selectedModels.UnionWith(result.Outliers);
            }
            
            if (ClusteringConsolidationSettings.Callback != null) {
                // Invoke blocks until the callback finishes on the UI thread.
                Application.Current.Dispatcher.Invoke(() => ClusteringConsolidationSettings.Callback(result));
            }

            bool[,] consResult = new bool[processModels.GetLength(0), processModels.GetLength(1)];

            // A cell is true only when its model is in the selected set, using HashSet equality,
            // so a model found in two cells marks both.
            MatrixUtil.IterateSimultanously(processModels, consResult, (modelMatrix, resMatrix, x, y) =>
            {
                resMatrix[x, y] = selectedModels.Contains(modelMatrix[x, y]);
            });

            return consResult;
        }

        private void AddElements(HashSet<Cell> set, List<Cell> elements)
        {
            foreach (Cell cell in elements) {
                set.Add(cell);
            }
        }

        /// <summary>
        /// The metric is called for both orders of each pair and the diagonal is fixed at 0, so n
        /// models cost n*(n-1) calls.
        /// </summary>
        private static double[,] CreateDistanceMatrix(List<IProcessModel> models, IDistanceMetric metric)
        {
            double[,] distanceMatrix = new double[models.Count, models.Count];
            for (int i = 0; i < models.Count; i++) {
                for (int j = 0; j < models.Count; j++) {
                    if (i != j) {
                        distanceMatrix[i, j] = metric.Distance(models[i], models[j]);
                    } else {
                        distanceMatrix[i, j] = 0;
                    }
                }
            }
            return distanceMatrix;
        }

        /// <summary>
        /// Returns the type of the first cell that holds a model and throws when none does.
        /// </summary>
        private Type GetTypeOfCells(List<Cell> cells)
        {

            foreach (Cell c in cells) {
                if (c.ProcessModel != null) {
                    return c.ProcessModel.GetType();
                }
            }

            throw new ArgumentException("consolidation failed: no process models found in cells");
        }

        /// <summary>
        /// Scans row by row and returns the first non-null model's runtime type.
        /// </summary>
        private Type GetTypeOfCells(IProcessModel[,] models)
        {
            for (int i = 0; i < models.GetLength(0); i++) {
                for (int j = 0; j < models.GetLength(1); j++) {
                    if (models[i, j] != null) {
                        return models[i, j].GetType();
                    }
                }
            }
            throw new ArgumentException("consolidation failed: no process models found");
        }
    }
}
