/*
 * Builds causal behavioural profiles for process maps. Init accepts any process model but acts
 * only on a ProcessMap: it creates a profile over the map's unique event identifiers, fills every
 * ordered pair's order relation from the map's reachability matrix, and then stores the profile in
 * the inherited Profiles, keyed by the map.
 */
using System.ComponentModel.Composition;
using System.Linq;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.Consolidation.ClusteringConsolidation.Metric;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.ProcessModel.ProcessMap;

namespace PMCubeExplorer.Consolidation.ClusteringConsolidation.Metric.ProcessMap
{
    public class CausalBehaviouralProfileMetricProcessMap : CausalBehaviouralProfileMetric
    {
        public CausalBehaviouralProfileMetricProcessMap()
        {
        }

        /// <summary>
        /// A model that is not a ProcessMap is ignored, so no profile is stored for it.
        /// </summary>
        public override void Init(IProcessModel processModel)
        {
            var pmapModel = processModel as PMCubeExplorer.ProcessModel.ProcessMap.ProcessMap;

            if (pmapModel != null)
            {
                var profile = new CausalBehaviouralProfile(pmapModel.UniqueEventIdentfiers.ToList());
                CreateProfile(pmapModel, profile);
                // The profile is registered only after all its relations are filled.
                Profiles.Add(pmapModel, profile);
            }
        }

        private void CreateProfile(PMCubeExplorer.ProcessModel.ProcessMap.ProcessMap processMap, CausalBehaviouralProfile profile)
        {
            // Reachability is computed once per call and reused for every pair, so the cost is one
            // matrix build plus two lookups for each ordered pair of identifiers.
            var reach = processMap.CreateReachabilityMatrix();

            // Both orders of each pair are visited, so if a reaches b but not back, cell (a,b)
            // becomes StrictOrderRelation and cell (b,a) InverseStrictOrderRelation. Diagonal
            // cells depend only on whether the matrix reports a node reaching itself.
            foreach (var identifierRow in profile.OrderRelations.Keys)
            {
                foreach (var identifierCol in profile.OrderRelations.Keys)
                {
                    // Several identifiers may resolve to the same node, as the cluster check below
                    // relies on.
                    var nodeRow = processMap.GetNodeByEventName(identifierRow);
                    var nodeCol = processMap.GetNodeByEventName(identifierCol);

                    bool nodeRowIsCluster = nodeRow is Cluster;
                    bool nodeColIsCluster = nodeCol is Cluster;

                    // Two identifiers on the same cluster node are marked
                    // ObservationConcurrencyRelation without consulting reachability.
                    if (nodeRowIsCluster && nodeColIsCluster && nodeRow == nodeCol)
                    {
                        profile.OrderRelations.SetValue(identifierRow, identifierCol, OrderRelation.ObservationConcurrencyRelation);
                        continue;
                    }
                    
                    bool reachable = reach.GetValue(nodeRow, nodeCol);
                    bool reachableReversed = reach.GetValue(nodeCol, nodeRow);

                    // Mutual reachability (a loop between the nodes) is
                    // ObservationConcurrencyRelation; one-way gives StrictOrderRelation or
                    // InverseStrictOrderRelation. If neither reaches the other, the cell keeps
                    // the profile's initial value.
                    if (reachable && reachableReversed)
                        profile.OrderRelations.SetValue(identifierRow, identifierCol, OrderRelation.ObservationConcurrencyRelation);
                    else if (reachable)
                        profile.OrderRelations.SetValue(identifierRow, identifierCol, OrderRelation.StrictOrderRelation);
                    else if (reachableReversed)
                        profile.OrderRelations.SetValue(identifierRow, identifierCol, OrderRelation.InverseStrictOrderRelation);
                }
            }
        }
    }
}
