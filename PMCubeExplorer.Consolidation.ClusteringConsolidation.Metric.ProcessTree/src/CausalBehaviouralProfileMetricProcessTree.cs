/*
 * Builds a causal behavioural profile for a process tree by walking the tree bottom-up. Each
 * recursive call returns the event names below a node. The parent then uses its children's lists
 * to write order and co-occurrence relations between tasks of different children, choosing the
 * relation by node type. Because children are handled before their parent, a relation set higher
 * in the tree overwrites one set lower down for the same pair. The finished profile is stored in
 * Profiles under the tree it was built from.
 */
using PMCubeExplorer.Commons.Types;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.ProcessModel.ProcessTree;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PMCubeExplorer.Consolidation.ClusteringConsolidation.Metric.ProcessTree
{
    public class CausalBehaviouralProfileMetricProcessTree : CausalBehaviouralProfileMetric
    {
        #region typedefs
        /// <summary>
        /// Signature shared by the sequence, choice and parallel handlers, so UpdateProfile can
        /// apply any of them to each cross-child task pair.
        /// </summary>
        private delegate void ProfileUpdateFunc(CausalBehaviouralProfile profile, string from, string to);
        #endregion
        /// <summary>
        /// Models that are not process trees are ignored and get no profile. The profile covers the
        /// tree's unique event identifiers and is filled before it is stored.
        /// </summary>
        public override void Init(IProcessModel processModel)
        {
            PMCubeExplorer.ProcessModel.ProcessTree.ProcessTree pt = processModel as PMCubeExplorer.ProcessModel.ProcessTree.ProcessTree;
            if (pt != null)
            {
                CausalBehaviouralProfile profile = new CausalBehaviouralProfile(pt.UniqueEventIdentfiers.ToList());
                CreateProfileRec(pt.RootNode, profile);
                Profiles.Add(pt, profile);
            }
        }
        /// <summary>
        /// Post-order walk that returns every event name in the subtree of node, in child order,
        /// after writing the relations this node implies.
        /// </summary>
        private List<string> CreateProfileRec(IProcessTreeNode node, CausalBehaviouralProfile profile)
        {
            List<List<string>> ChildrenTasks = new List<List<string>>();
            foreach (IProcessTreeNode child in node.Children)
            {
                var list = CreateProfileRec(child, profile);
                ChildrenTasks.Add(list);
            }

            var allChildTasks = MergeAllChildTasks(ChildrenTasks);
            {
                if (node is LeafNode)
                {
                    var cast = (LeafNode)node;
                    // Leaves without an event name add no task, so they take part in no relation.
                    if (cast.EventName != null)
                        allChildTasks.Add(cast.EventName);
                }
                else if (node is SequenceNode)
                {
                    UpdateProfile(profile, ChildrenTasks, SequenceProfileUpdateFunc);
                }
                else if (node is ExclusiveChoiceNode)
                {
                    UpdateProfile(profile, ChildrenTasks, ExclusiveChoiceProfileUpdateFunc);
                }
                else if (node is ParallelNode)
                {
                    UpdateProfile(profile, ChildrenTasks, ParallelProfileUpdateFunc);
                }
                else if (node is LoopNode)
                {
                    // The loop is handled after its children, so the ObservationConcurrencyRelation
                    // marking overrides any sequence or choice order set inside the body.
                    UpdateProfileForLoop(profile, ChildrenTasks, allChildTasks);
                }
                else throw new NotSupportedException("type: " + node.GetType().ToString());
                return allChildTasks;
            }
        }
        /// <summary>
        /// Concatenates the child lists in order, so a name found under two children appears twice.
        /// </summary>
        private static List<string> MergeAllChildTasks(List<List<string>> ChildrenTasks)
        {
            List<string> allChildTasks = new List<string>();
            foreach (var childIdentifiers in ChildrenTasks)
            {
                allChildTasks.AddRange(childIdentifiers);
            }
            return allChildTasks;
        }
        /// <summary>
        /// Treats the first child as the do part and every later child as a redo part. For do [a]
        /// and redo [b], only CoOccurence(b, a) is set, and then all four pairs (a,a), (a,b), (b,a)
        /// and (b,b) become ObservationConcurrencyRelation.
        /// </summary>
        private static void UpdateProfileForLoop(CausalBehaviouralProfile profile, List<List<string>> ChildrenTasks, List<string> allChildTasks)
        {
            //iterate over do and redo parts
            for (int i = 1; i < ChildrenTasks.Count; i++)
            {
                //do part x redo part
                foreach (string redo in ChildrenTasks[i])
                {
                    foreach (string doo in ChildrenTasks[0])
                    {
                        profile.CoOccurenceRelations.SetValue(redo, doo, true);
                    }
                }
            }

            //all 
            foreach (string child1 in allChildTasks)
            {
                // Every pair, including a task with itself, becomes ObservationConcurrencyRelation,
                // because a loop can repeat the tasks in any order.
                foreach (string child2 in allChildTasks)
                {
                    profile.OrderRelations.SetValue(child1, child2, OrderRelation.ObservationConcurrencyRelation);
                    profile.OrderRelations.SetValue(child2, child1, OrderRelation.ObservationConcurrencyRelation);
                }
            }
        }
        /// <summary>
        /// Calls updateFunc once for each task pair drawn from two different children, with the
        /// earlier child's task as from. For children [a] and [b, c], that gives (a, b) and (a, c).
        /// Pairs inside one child keep what the recursion set.
        /// </summary>
        private static void UpdateProfile(CausalBehaviouralProfile profile, List<List<string>> ChildrenTasks, ProfileUpdateFunc updateFunc)
        {
            for (int i = 0; i < ChildrenTasks.Count; i++)
            {
                for (int j = i + 1; j < ChildrenTasks.Count; j++)
                {
                    foreach (string from in ChildrenTasks[i])
                    {
                        foreach (string to in ChildrenTasks[j])
                        {
                            updateFunc(profile, from, to);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The earlier child's task strictly precedes the later one's, and both are marked as
        /// occurring together.
        /// </summary>
        private void SequenceProfileUpdateFunc(CausalBehaviouralProfile profile, string from, string to)
        {
            profile.OrderRelations.SetValue(from, to, OrderRelation.StrictOrderRelation);
            profile.OrderRelations.SetValue(to, from, OrderRelation.InverseStrictOrderRelation);

            profile.CoOccurenceRelations.SetValue(from, to, true);
            profile.CoOccurenceRelations.SetValue(to, from, true);
        }
        /// <summary>
        /// Only order is written, so co-occurrence stays as it was for tasks of alternative
        /// branches.
        /// </summary>
        private void ExclusiveChoiceProfileUpdateFunc(CausalBehaviouralProfile profile, string from, string to)
        {
            profile.OrderRelations.SetValue(from, to, OrderRelation.ExclusivenessRelation);
            profile.OrderRelations.SetValue(to, from, OrderRelation.ExclusivenessRelation);
        }
        /// <summary>
        /// Tasks of parallel branches may be seen in either order, and both are marked as
        /// co-occurring.
        /// </summary>
        private void ParallelProfileUpdateFunc(CausalBehaviouralProfile profile, string from, string to)
        {
            profile.OrderRelations.SetValue(from, to, OrderRelation.ObservationConcurrencyRelation);
            profile.OrderRelations.SetValue(to, from, OrderRelation.ObservationConcurrencyRelation);

            profile.CoOccurenceRelations.SetValue(from, to, true);
            profile.CoOccurenceRelations.SetValue(to, from, true);
        }

    }
}
