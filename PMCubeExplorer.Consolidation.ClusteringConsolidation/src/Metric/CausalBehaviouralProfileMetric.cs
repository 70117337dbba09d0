using System;
using System.Collections.Generic;
using System.Linq;
using PMCubeExplorer.Commons;
using PMCubeExplorer.Commons.Types;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.ProcessModel;

namespace PMCubeExplorer.Consolidation.ClusteringConsolidation.Metric
{
    public class CausalBehaviouralProfile
    {
        /// <summary>
        /// co-occurence relations between two tasks
        /// </summary>
        public BoolTaskMatrix CoOccurenceRelations { get; private set; }

        /// <summary>
        /// order relations between two tasks
        /// </summary>
        public OrderRelationTaskMatrix OrderRelations { get; private set; }

        /// <summary>
        /// default constructor with task matrices initialization
        /// </summary>
        /// <param name="tasks"></param>
        public CausalBehaviouralProfile(List<string> tasks)
        {
            CoOccurenceRelations = new BoolTaskMatrix(tasks);
            OrderRelations = new OrderRelationTaskMatrix(tasks);
        }
    }

    public enum OrderRelation
    {
        /// <summary>
        /// two tasks are not related/two tasks are parallel
        /// </summary>
        Unknown,

        /// <summary>
        /// for two tasks i.e. 'A' and 'B' 'A' is executed before 'B' also there exist other execution in which they can both be executed in parallel
        /// </summary>
        StrictOrderRelation,

        /// <summary>
        /// for two tasks i.e. 'A' and 'B' 'B' is executed before 'A' also there exist other execution in which they can both be executed in parallel
        /// </summary>
        InverseStrictOrderRelation,

        /// <summary>
        /// for two tasks 'A and 'B' 'A' is executed before 'B' also there is NO OTHER execution in which they are executed in parallel
        /// </summary>
        ExclusivenessRelation,

        /// <summary>
        /// for two tasks i.e. 'A' and 'B' 'A' is executed 'A' is executed before 'B' in SOME execution and 'B' before 'A' in other executions as well. they are executed NEVER in parallel
        /// </summary>
        ObservationConcurrencyRelation
    }

    public class OrderRelationTaskMatrix : TaskMatrix<OrderRelation>
    {
        /// <summary>
        /// Every task pair starts as Unknown until the metric sets it.
        /// </summary>
        public OrderRelationTaskMatrix(List<string> tasks) : base(tasks) { }

        protected override OrderRelation InitValue()
        {
            return OrderRelation.Unknown;
        }
    }
    
    public static class ExtensionMethods
    {
        /// <summary>
        /// matches plugin to type of process model
        /// </summary>
        /// <exception cref="NotSupportedException">Plugin acting upon the process model type was not found.</exception>
        /// <param name="plugins">Plugins to look into.</param>
        /// <param name="modelType">Process model type to match.</param>
        /// <returns>Proper plugin for the process model type.</returns>
        public static ICausalBehaviouralProfileMetricPlugin GetPlugin(
            this IEnumerable<ICausalBehaviouralProfileMetricPlugin> plugins,
            Type modelType)
        {
            // Only an exact type match counts. A plugin registered for a base type or interface is
            // not chosen.
            ICausalBehaviouralProfileMetricPlugin plugin = plugins.FirstOrDefault(item => item.ProcessModelType == modelType);

            if (plugin == null)
                throw new NotSupportedException("unsupported process model type for causal behavioural profile: " + modelType);

            return plugin;
        }
    }

    public abstract class CausalBehaviouralProfileMetric : IDistanceMetric
    {
        /// <summary>
        /// dictionary mapping process models to the causal behavioural profile
        /// </summary>
        protected Dictionary<IProcessModel, CausalBehaviouralProfile> Profiles { get; set; }

        /// <summary>
        /// calculates the distance between two process models
        /// </summary>
        /// <param name="model1">first process model</param>
        /// <param name="model2">second process model</param>
        /// <returns>distance between two process models in [0,1]</returns>
        public double Distance(IProcessModel model1, IProcessModel model2)
        {
            // catch null models
            if (model1 == null || model2 == null) return 1.0;

            CausalBehaviouralProfile p1 = Profiles[model1];
            CausalBehaviouralProfile p2 = Profiles[model2];

            // get union of tasks and calculate intersection
            IEnumerable<string> taskUnion = model1.UniqueEventIdentfiers.Union(model2.UniqueEventIdentfiers);
            IEnumerable<string> intersection = model1.UniqueEventIdentfiers.Intersect(model2.UniqueEventIdentfiers);

            int matches = 0;
            foreach (string event1 in intersection)
                foreach (string event2 in intersection)
                {
                    // Pairs are compared on both relations at once. For every ordered pair of
                    // shared tasks, including a task with itself, the pair counts only if the
                    // order relation and the co-occurrence value both agree.
                    if (p1.OrderRelations.GetValue(event1, event2) == p2.OrderRelations.GetValue(event1, event2) 
                        && p1.CoOccurenceRelations.GetValue(event1, event2) == p2.CoOccurenceRelations.GetValue(event1, event2))
                        matches++;
                }

            // calculate overlapping
            int unionCount = taskUnion.Count();

            // the largest distance is reached when two models are completely disjoint considering the event sets
            int maximalDistance = unionCount * unionCount;

            // normalize distance
            return 1.0 - (double)matches / maximalDistance;
        }

        /// <summary>
        /// calculates profiles and prepares distance metric
        /// </summary>
        public abstract void Init(IProcessModel processModel);

        [Obsolete]
        public void Init(IEnumerable<Cell> cells)
        {
            // Each Init over a set of models starts a fresh profile map, so profiles from an
            // earlier run are dropped.
            Profiles = new Dictionary<IProcessModel, CausalBehaviouralProfile>();

            foreach (var cell in cells)
            {
                this.Init(cell.ProcessModel);
            }
        }
        
        public void Init(IProcessModel[,] processModels)
        {
            Profiles = new Dictionary<IProcessModel, CausalBehaviouralProfile>();

            MatrixUtil.ForEach(processModels, model => this.Init(model));
        }
    }
}
