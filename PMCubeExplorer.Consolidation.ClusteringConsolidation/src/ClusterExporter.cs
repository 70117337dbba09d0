/*
 * Writes a clustering result to two files built from one base name. The .txt file lists each
 * cluster's members and then the outliers. The .csv file is a semicolon-separated table of all
 * pairwise distances. Both files are created or overwritten.
 */
using PMCubeExplorer.ProcessModel;
using System.IO;
using System.Text;

namespace PMCubeExplorer.Consolidation.ClusteringConsolidation
{
    public class ClusterExporter
    {
        private static readonly string Separator = ";";

        public static void ExportClusterInfo(string fileName, ClusteringResult result)
        {
            string outliersAndClusterFile = fileName + ".txt";
            using (FileStream fs = File.Create(outliersAndClusterFile)) {
                StreamWriter sw = new StreamWriter(fs);
                for (int i = 0; i < result.Clusters.Count; i++) {
                    // Representatives is indexed by cluster position; in outliers-only mode the
                    // list is empty and the line names none.
                    sw.WriteLine("Cluster " + i + ":" + (i < result.Representatives.Count ? " (" + result.Representatives[i].Label + ")" : ""));
                    foreach (IProcessModel model in result.Clusters[i]) {
                        sw.WriteLine("\t" + model.Label);
                    }
                    sw.WriteLine();
                }
                sw.WriteLine("Outliers");
                foreach (IProcessModel model in result.Outliers) {
                    sw.WriteLine("\t" + model.Label);
                }
                // The writer is never disposed, so this flush pushes its buffered text into the
                // stream before the using block closes the file; without it the file could be
                // empty or cut short.
                sw.Flush();
            }
            string distanceMatrixFile = fileName + ".csv";
            using (FileStream fs = File.Create(distanceMatrixFile)) {
                StreamWriter sw = new StreamWriter(fs);
                StringBuilder sb = new StringBuilder();
                // The header row begins with a separator, which leaves the top-left cell empty and
                // puts each label over its column; for models A and B it reads ";A;B".
                for (int i = 0; i < result.AllModels.Count; i++) {
                    sb.Append(Separator).Append(result.AllModels[i].Label);
                }
                sw.WriteLine(sb.ToString());
                for (int i = 0; i < result.AllModels.Count; i++) {
                    sb = new StringBuilder();
                    sb.Append(result.AllModels[i].Label);
                    for (int j = 0; j < result.AllModels.Count; j++) {
                        sb.Append(Separator).Append(result.DistanceMatrix[i, j]);
                    }
                    sw.WriteLine(sb.ToString());
                }
                sw.Flush();
            }
        }
    }
}
