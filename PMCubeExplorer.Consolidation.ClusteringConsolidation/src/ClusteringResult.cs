/*
 * Holds one clustering outcome. The constructor creates the three lists empty, and DBSCAN and the
 * consolidator fill them. DistanceMatrix and AllModels are set after clustering, and row and
 * column i of DistanceMatrix belong to AllModels[i].
 */
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.ProcessModel;
using System.Collections.Generic;

namespace PMCubeExplorer.Consolidation.ClusteringConsolidation
{
    public class ClusteringResult
    {
        public List<List<IProcessModel>> Clusters { get; private set; }

        public List<IProcessModel> Outliers { get; private set; }

        public List<IProcessModel> Representatives { get; private set; }

        public double[,] DistanceMatrix { get; internal set; }

        public List<IProcessModel> AllModels { get; internal set; }

        public ClusteringResult()
        {
            Clusters = new List<List<IProcessModel>>();
            Outliers = new List<IProcessModel>();
            Representatives = new List<IProcessModel>();
        }
    }
}
