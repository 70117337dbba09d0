/*
 * Scores how well an event log fits a process tree by recursively aligning each distinct trace
 * with the tree and counting expected, missing and unexpected events. CalculateFitness runs
 * CheckConformanceRec from the root for every trace, and that method dispatches on node type.
 * Sequence and loop nodes record, for each child, the trace positions whose event names occur
 * under that child, then give each child a contiguous run of positions. Parallel nodes project
 * events onto children, exclusive choices pass the whole trace to the child matching most events,
 * and leaves do the counting. Per-trace results are averaged by trace frequency into one fitness
 * value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.ProcessModel.ProcessTree;



namespace PMCubeExplorer.ConformanceChecking.ProcessTree
{
    public class ProcessTreeConformanceChecking : IConformanceCheckingAlgorithm
    {
        /// <summary>
        /// Throws InvalidCastException when processModel is not a ProcessTree. Each key of eventLog
        /// is one distinct trace, and eventLog[trace] is its frequency, used to weight that trace's
        /// fitness and to scale its Conformance before it is merged into the total.
        /// </summary>
        public IConformanceCheckingResult CalculateFitness(SimpleEventLog eventLog, IProcessModel processModel)
        {
            PMCubeExplorer.ProcessModel.ProcessTree.ProcessTree tree = (PMCubeExplorer.ProcessModel.ProcessTree.ProcessTree) processModel;
            Dictionary<SimpleTrace, Conformance> traceConformances = new Dictionary<SimpleTrace, Conformance>();
            foreach (SimpleTrace trace in eventLog.Keys)
            {
                traceConformances.Add(trace, CheckConformanceRec(tree.RootNode, trace));
            }

            List<double> scores = new List<double>();
            int sumOfTraceFrequencies = 0;
            Conformance totalConformance = new Conformance();
            foreach (SimpleTrace trace in traceConformances.Keys)
            {
                Conformance conformance = traceConformances[trace];
                // The trace length and the expected count are each reduced by 2 (start and end)
                // before dividing, but not below 1, and each half contributes at most 0.5. With 2
                // unexpected events in a 6-event trace and 1 missing of 6 expected, fitness is
                // (1 - 2/4)/2 + (1 - 1/4)/2 = 0.625.
                double traceFitness = ((1 - (((double) conformance.UnexpectedEventsCount) / Math.Max(1, trace.Count - 2))) / 2
                                      + (1 - ((double) conformance.MissingEventCount / Math.Max(1, conformance.ExpectedEventCount - 2))) / 2);
                // A trace with fitness 0.625 seen 4 times adds 2.5 to the sum. The formula is not
                // clamped: two unexpected events in a 2-event trace give (1 - 2/1)/2 = -0.5 for
                // the first half, so a trace's fitness can fall below 0.
                scores.Add(traceFitness * eventLog[trace]);
                sumOfTraceFrequencies += eventLog[trace];

                conformance.MultiplyWith(eventLog[trace]);
                totalConformance.MergeWith(conformance);
            }
            
            // Frequency-weighted mean of per-trace fitness; for an empty log both sums are 0 and
            // the double division yields NaN.
            return new ProcessTreeConformanceCheckingResult(scores.Sum() / sumOfTraceFrequencies, traceConformances, totalConformance);
        }

        /// <summary>
        /// Each checker calls back through here for its children, so a whole subtree is judged
        /// against the (sub)trace it receives; unknown node types throw.
        /// </summary>
        private Conformance CheckConformanceRec(IProcessTreeNode node, SimpleTrace trace)
        {
            if (node is LeafNode)
            {
                return CheckLeafNode(node as LeafNode, trace);
            }
            if (node is SequenceNode)
            {
                return CheckSequenceNode(node as SequenceNode, trace);
            }
            if (node is ParallelNode)
            {
                return CheckParallelNode(node as ParallelNode, trace);
            }
            if (node is ExclusiveChoiceNode)
            {
                return CheckExclusiveChoiceNode(node as ExclusiveChoiceNode, trace);
            }
            if (node is LoopNode)
            {
                return CheckLoopNode(node as LoopNode, trace);
            }
            throw new NotImplementedException("node type: " + node.GetType());
        }

        /// <summary>
        /// Walks the trace alternating between the body (child 0) and a redo child (index 1 or
        /// higher), starting and ending with the body; execute_0 says which part is due. An event
        /// that fits the due part consumes a run of positions. An event of the other part means the
        /// due part was skipped, so it is charged against an empty trace and the position stays
        /// put. Positions before currentTraceIndex are pruned from all lists after every step.
        /// </summary>
        private Conformance CheckLoopNode(LoopNode loopNode, SimpleTrace trace)
        {
            List<HashSet<string>> activities = InitPossibleActivities(loopNode);
            List<List<int>> indices = InitIndexLists(loopNode.Children.Count);
            Conformance loopConformance = new Conformance();
            
            MatchTraceIndicesToSubtrees(loopNode, trace, activities, indices);

            int currentTraceIndex = 0;
            bool execute_0 = true;
            // True when the body's activity set is exactly the empty name, i.e. every leaf under
            // the body is silent; redo runs are then cut per iteration by CheckLoopedPath.
            bool start_0 = activities[0].Count == 1 && activities[0].Contains(string.Empty);

            while (currentTraceIndex < trace.Count)
            {
                int childIndex = IndexOfActivitySet(activities, trace[currentTraceIndex].Name);
                if (childIndex < 0)
                {
                    loopConformance.AddUnexpectedEvent(loopNode, trace[currentTraceIndex].Name);
                    currentTraceIndex++;
                    // continue skips the phase toggle, so an event matching no child does not
                    // count as a loop part.
                    RemoveIndices(indices, currentTraceIndex);
                    continue;
                }

                if (execute_0)
                {
                    if (childIndex == 0)
                    {
                        // With a silent body the body is also checked once against an empty trace
                        // before the run is consumed.
                        if (start_0)
                        {
                            Conformance conformance = CheckConformanceRec(loopNode.Children[0], new SimpleTrace());
                            loopConformance.MergeWith(conformance);
                        }
                        currentTraceIndex = checkLoopPathConformance(loopNode, trace, indices, loopConformance, currentTraceIndex, 0, false);
                        
                    }
                    else
                    {
                        // A redo event arrived while the body was due: the body is charged against
                        // an empty trace, reporting its missing events, and the same event is
                        // handled again in the redo phase.
                        Conformance conformance = CheckConformanceRec(loopNode.Children[0], new SimpleTrace());
                        loopConformance.MergeWith(conformance);
                    }
                }
                else
                {
                    if (childIndex > 0)
                    {
                        // Passing start_0 lets redo iterations that follow each other with no body
                        // event between them be checked one by one.
                        currentTraceIndex = checkLoopPathConformance(loopNode, trace, indices, loopConformance, currentTraceIndex, childIndex,
                            start_0);
                    }
                    else
                    {
                        // A body event arrived while a redo part was due, so one redo child was
                        // skipped; the child whose empty-trace check has the fewest errors is
                        // charged, the lowest index winning ties.
                        Conformance minConformance = null;

                        for (int i = 1; i < loopNode.Children.Count; i++)
                        {
                            Conformance newConformance = CheckConformanceRec(loopNode.Children[i], new SimpleTrace());
                            if (minConformance == null || minConformance.ErrorCount > newConformance.ErrorCount)
                            {
                                minConformance = newConformance;
                            }
                        }
                        loopConformance.MergeWith(minConformance);
                    }
                }

                execute_0 = !execute_0;
                RemoveIndices(indices, currentTraceIndex);
            }
            // The loop must end with the body, so a trace that ends while the body is due charges
            // the body against an empty trace; an empty trace lands here directly.
            if (execute_0)
            {
                Conformance conformance = CheckConformanceRec(loopNode.Children[0], new SimpleTrace());
                loopConformance.MergeWith(conformance);
            }

            return loopConformance;
        }

        /// <summary>
        /// Tries each gap-bounded prefix of the child's remaining positions, shortest first, checks
        /// the subtrace it covers and keeps the one with the fewest errors, the earlier one on
        /// ties, stopping at the first perfect result. With positions [4,5,8] the candidates cover
        /// 4–5 and 4–8. The caller's first-match rule puts the current position first in
        /// indices[childIndex]. Returns the position just after the chosen run.
        /// </summary>
        private int checkLoopPathConformance(LoopNode loopNode, SimpleTrace trace, List<List<int>> indices,
            Conformance loopConformance, int currentTraceIndex, int childIndex, bool handleSilentActivity)
        {
            List<List<int>> possibleSplits = GetPossibleSplits(indices[childIndex]);

            List<int> candidateSplit = possibleSplits.First();
            Conformance bestConformance = null;
            currentTraceIndex = 0;

            for (int j = 0; j < possibleSplits.Count; j++)
            {
                candidateSplit = possibleSplits[j];
                SimpleTrace subtrace = trace.Subtrace(candidateSplit.First(), candidateSplit.Last() + 1);
                Conformance conformance = handleSilentActivity ? CheckLoopedPath(subtrace, loopNode, childIndex) 
                                                               : CheckConformanceRec(loopNode.Children[childIndex], subtrace);
                if (bestConformance == null || conformance.ErrorCount < bestConformance.ErrorCount)
                {
                    bestConformance = conformance;
                    currentTraceIndex = candidateSplit.Last() + 1;
                }
                if (bestConformance.IsPerfect)
                {
                    break;
                }
            }

            loopConformance.MergeWith(bestConformance);
            return currentTraceIndex;
        }

        /// <summary>
        /// Cuts the run at the start activities of the redo child via SplitByActivity and checks
        /// each piece against that child as one iteration, summing the results.
        /// </summary>
        private Conformance CheckLoopedPath(SimpleTrace trace, LoopNode loopNode, int childIndex)
        {
            HashSet<string> loopActivities =
                GetStartActivitiesRec(loopNode.Children[childIndex]);

            List<SimpleTrace> subtraces = trace.SplitByActivity(loopActivities);

            Conformance conformance = new Conformance();

            foreach (SimpleTrace subtrace in subtraces)
            {
                Conformance subtraceConformance = CheckConformanceRec(loopNode.Children[childIndex], subtrace);
                conformance.MergeWith(subtraceConformance);
            }

            return conformance;
        }

        /// <summary>
        /// Gives children consecutive slices of the trace in child order; a child with no remaining
        /// positions gets an empty trace. Because positions before each slice's end are pruned,
        /// later children only see positions after earlier slices.
        /// </summary>
        private Conformance CheckSequenceNode(SequenceNode node, SimpleTrace trace)
        {
            List<HashSet<string>> activitySets = InitPossibleActivities(node);
            List<List<int>> indices = InitIndexLists(node.Children.Count);
            List<SimpleTrace> subtraces = new List<SimpleTrace>(); ;
            Conformance conformance = new Conformance();
                
            MatchTraceIndicesToSubtrees(node, trace, activitySets, indices);

            int currentTraceIndex = 0;
            for (int i = 0; i < indices.Count; i++)
            {
                List<List<int>> possibleSplits = GetPossibleSplits(indices[i]);
                // For trace a,b,a,b under a sequence of a then b: a's positions [0,2] give
                // candidates [0] and [0,2], both of density 1, so [0] wins; b then takes [1], and
                // positions 2 and 3 are left as unexpected below.
                List<int> bestSplit = SelectSplitWithMaxDensity(possibleSplits);

                if (bestSplit.Any())
                {
                    // The slice starts at currentTraceIndex, not at bestSplit.First(), so earlier
                    // events no child took, and events of later children inside the slice, are
                    // judged by this child.
                    subtraces.Add(trace.Subtrace(currentTraceIndex, bestSplit.Last() + 1));
                    currentTraceIndex = bestSplit.Last() + 1;
                }
                else
                {
                    subtraces.Add(new SimpleTrace());
                }

                // remove first nodes that were used in best split
                RemoveIndices(indices, currentTraceIndex);
            }

            // Events after the last child's split are unexpected here.
            for (int i = currentTraceIndex; i < trace.Count; i++)
            {
                conformance.AddUnexpectedEvent(node, trace[i].Name);
            }

            for (int i = 0; i < node.Children.Count; i++)
            {
                Conformance nodeConformance = CheckConformanceRec(node.Children[i], subtraces[i]);
                conformance.MergeWith(nodeConformance);
            }
            return conformance;
        }

        /// <summary>
        /// Lists are ascending, so afterwards each one starts at or after currentTraceIndex.
        /// </summary>
        private static void RemoveIndices(List<List<int>> indices, int currentTraceIndex)
        {
            indices.ForEach(list => list.RemoveAll(index => index < currentTraceIndex));
        }

        private bool IsAdjacent(int indexA, int indexB)
        {
            return Math.Abs(indexA - indexB) == 1;
        }

        /// <summary>
        /// Returns the prefixes of an ascending position list that end just before a gap, then the
        /// whole list: [2,3,5,6,9] gives [2,3], [2,3,5,6] and [2,3,5,6,9]. An empty list yields one
        /// empty candidate, so the result is never empty.
        /// </summary>
        private List<List<int>> GetPossibleSplits(List<int> indices)
        {
            List<List<int>> splits = new List<List<int>>();
            if (indices.Count > 1)
            {
                for (int i = 0; i < indices.Count - 1; i++)
                {
                    if (!IsAdjacent(indices[i], indices[i + 1]))
                    {
                        splits.Add(indices.Take(i + 1).ToList());
                    }
                }
            }
            splits.Add(indices);
            return splits;
        }

        /// <summary>
        /// On equal density the earlier, shorter prefix wins because the comparison is strict; an
        /// empty candidate has density 0 and is returned as is.
        /// </summary>
        private List<int> SelectSplitWithMaxDensity(List<List<int>> splits)
        {
            int maxDensity = int.MinValue;
            List<int> bestSplit = null;
            int density;

            foreach (var split in splits)
            {
                density = CalculateDensity(split);

                if (density > maxDensity)
                {
                    maxDensity = density;
                    bestSplit = split;
                }
            }
            return bestSplit ?? new List<int>();
        }

        /// <summary>
        /// Run length minus the positions skipped inside it: [2,3,5,6,9] skips 1 + 2 positions and
        /// scores 5 - 3 = 2, while [2,3,5,6] scores 4 - 1 = 3. The result can be negative for
        /// sparse runs.
        /// </summary>
        private int CalculateDensity(List<int> split)
        {
            int holes = 0;
            for (int i = 0; i < split.Count - 1; i++)
            {
                if (!IsAdjacent(split[i], split[i + 1]))
                {
                    holes += split[i + 1] - split[i] - 1;
                }
            }

            return split.Count - holes;
        }

        /// <summary>
        /// Each position goes only to the first child whose set holds the event name, so the lists
        /// come out ascending and an activity found under several children is credited to the
        /// lowest index; positions matching no child appear in no list.
        /// </summary>
        private static void MatchTraceIndicesToSubtrees(IProcessTreeNode node, SimpleTrace trace,
                    List<HashSet<string>> activities, List<List<int>> indices)
        {
            for (int i = 0; i < trace.Count; i++)
            {
                for (int j = 0; j < activities.Count; j++)
                {
                    if (activities[j].Contains(trace[i].Name))
                    {
                        indices[j].Add(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Order between children is not checked: each child sees only its own events in trace
        /// order, and the results are summed.
        /// </summary>
        private Conformance CheckParallelNode(ParallelNode parallelNode, SimpleTrace trace)
        {
            List<SimpleTrace> subtraces = InitSubtraces(parallelNode);
            Conformance conformance = new Conformance();
            
            ProjectTraceOntoSubtraces(parallelNode, trace, subtraces, conformance);

            for (int i = 0; i < parallelNode.Children.Count; i++)
            {
                Conformance nodeConformance = CheckConformanceRec(parallelNode.Children[i], subtraces[i]);
                conformance.MergeWith(nodeConformance);
            }
            return conformance;
        }

        /// <summary>
        /// An event matching no child is reported once at the parallel node, when the last set also
        /// fails; the first-match rule is the same as in MatchTraceIndicesToSubtrees.
        /// </summary>
        private static void ProjectTraceOntoSubtraces(ParallelNode parallelNode, SimpleTrace trace,
                    List<SimpleTrace> subtraces, Conformance conformance)
        {
            List<HashSet<string>> activitySets = InitPossibleActivities(parallelNode);
            
            foreach (SimpleEvent simpleEvent in trace)
            {
                for (int i = 0; i < activitySets.Count; i++)
                {
                    if (activitySets[i].Contains(simpleEvent.Name))
                    {
                        subtraces[i].Add(simpleEvent);
                        break;
                    }
                    else if (i == activitySets.Count-1)
                    {
                        conformance.AddUnexpectedEvent(parallelNode, simpleEvent.Name);
                    }
                }
            }
        }

        private List<SimpleTrace> InitSubtraces(ParallelNode parallelNode)
        {
            List<SimpleTrace> subtraces = new List<SimpleTrace>();
            for (int i = 0; i < parallelNode.Children.Count; i++)
            {
              subtraces.Add(new SimpleTrace());
            }
            return subtraces;
        }

        /// <summary>
        /// Only the chosen child is checked, against the whole trace, so events outside its
        /// activities are reported by that child.
        /// </summary>
        private Conformance CheckExclusiveChoiceNode(ExclusiveChoiceNode node, SimpleTrace trace)
        {
            int childIndex = SelectMostLikelyChildIndex(node, trace);

            return CheckConformanceRec(node.Children[childIndex], trace);
        }

        /// <summary>
        /// An event counts for every child whose activities contain its name, not only for the
        /// first.
        /// </summary>
        private static int SelectMostLikelyChildIndex(ExclusiveChoiceNode node, SimpleTrace trace)
        {
            int[] matchingEventCount = new int[node.Children.Count];
            List<HashSet<string>> possibleActivities = new List<HashSet<string>>(); // subtree -> activities
            InitMatchingEventsCounting(node, matchingEventCount, possibleActivities);
            CountMatchingEvents(trace, node.Children.Count, matchingEventCount, possibleActivities);

            int index = GetMaxIndex(node.Children.Count, matchingEventCount);
            return index;
        }

        private static void InitMatchingEventsCounting(ExclusiveChoiceNode node, int[] matchingEventCount, List<HashSet<string>> possibleActivities)
        {
            for (int i = 0; i < node.Children.Count; i++)
            {
                possibleActivities.Add(PossibleActivitiesRec(node.Children[i]));
                matchingEventCount[i] = 0;
            }
        }

        private static void CountMatchingEvents(SimpleTrace trace, int childrenCount, int[] matchingEventCount, List<HashSet<string>> possibleActivities)
        {
            foreach (SimpleEvent simpleEvent in trace)
            {
                for (int j = 0; j < childrenCount; j++)
                {
                    if (possibleActivities[j].Contains(simpleEvent.Name))
                    {
                        matchingEventCount[j]++;
                    }
                }
            }
        }

        /// <summary>
        /// Strict comparison starting from max 0: ties go to the lowest index, and child 0 is
        /// chosen when no event matches; counts [0,3,3] give 1, and [0,0] gives 0.
        /// </summary>
        private static int GetMaxIndex(int childrenCount, int[] matchingEventCount)
        {
            int index = 0;
            int max = 0;
            for (int j = 0; j < childrenCount; j++)
            {
                if (matchingEventCount[j] > max)
                {
                    max = matchingEventCount[j];
                    index = j;
                }
            }
            return index;
        }

        /// <summary>
        /// Every leaf checked adds one expected event, silent ones included; a single matching
        /// event, or an empty trace on a silent leaf, gives no errors.
        /// </summary>
        private Conformance CheckLeafNode(LeafNode node, SimpleTrace trace)
        {
            Conformance conformance = new Conformance();
            conformance.ExpectedEventCount += 1;

            if (trace.Count == 1 && trace[0].Name != node.EventName)
            {
                // both events are unexpected, cannot do otherwise
                conformance.AddUnexpectedEvent(node, trace[0].Name);

                // node is also missing, because event doesn't match
                conformance.AddMissingEvent(node, node.EventName);
            }
            else if (trace.Count == 0 && node.EventName != string.Empty)
            {
                conformance.AddMissingEvent(node, node.EventName);
            }

            // more than 1 event in trace
            // one of the events matches this node, so other events are unexpected
            else if (trace.Count > 1)
            {
                // The matched event is removed from a copy: the trace may be a key of the log.
                trace = trace.Copy();
                // For leaf a and trace a,b,a the copy keeps b,a, so nothing is missing and two
                // events are unexpected.
                if (!trace.RemoveFirstOccurence(node.EventName))
                {
                    conformance.AddMissingEvent(node, node.EventName);
                }

                foreach (SimpleEvent simpleEvent in trace)
                {
                    conformance.AddUnexpectedEvent(node, simpleEvent.Name);
                }
            }

            return conformance;
        }

        /// <summary>
        /// Union of the names of all leaves under node, silent leaves adding the empty name; any
        /// non-leaf is read through Children, whatever its operator.
        /// </summary>
        private static HashSet<string> PossibleActivitiesRec(IProcessTreeNode node)
        {
            HashSet<string> possibleActivities = new HashSet<string>();

            if (node is LeafNode)
            {
                possibleActivities.Add(((LeafNode) node).EventName);
            }
            else
            {
                foreach (IProcessTreeNode child in node.Children)
                {
                    HashSet<string> childPossibleActivities = PossibleActivitiesRec(child);
                    possibleActivities.UnionWith(childPossibleActivities);
                }
            }
            return possibleActivities;
        }

        /// <summary>
        /// The position of each set is the child index used by the index lists and subtraces.
        /// </summary>
        private static List<HashSet<string>> InitPossibleActivities(IProcessTreeNode node)
        {
            if (node is LeafNode)
            {
                throw new NotSupportedException("method does not support leaf nodes");
            }

            List<HashSet<string>> activities = new List<HashSet<string>>();
            foreach (IProcessTreeNode child in node.Children)
            {
                activities.Add(PossibleActivitiesRec(child));
            }
            return activities;
        }

        private static List<List<int>> InitIndexLists(int numberOfNodes)
        {
            List<List<int>> listOfLists = new List<List<int>>();
            for (int i = 0; i < numberOfNodes; i++)
            {
                listOfLists.Add(new List<int>());
            }
            return listOfLists;
        }

        /// <summary>
        /// Uses the same first-match rule as MatchTraceIndicesToSubtrees, so the child found here
        /// for an event is the one whose list holds its position; returns -1 when no set has the
        /// name.
        /// </summary>
        private static int IndexOfActivitySet(List<HashSet<string>> activitySets, string eventName)
        {
            for (int i = 0; i < activitySets.Count; i++)
            {
                if (activitySets[i].Contains(eventName))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Names that can occur first when node runs. A loop starts with its body, and when the
        /// body can start only with the empty name, the redo children's starts are added. A
        /// sequence uses only its first child, and choice and parallel nodes take the union over
        /// their children.
        /// </summary>
        private static HashSet<string> GetStartActivitiesRec(IProcessTreeNode node)
        {
            if (node is LeafNode)
            {
                return new HashSet<string> { ((LeafNode) node).EventName};
            }
            if (node is LoopNode)
            {
                // must have children
                HashSet<string> startActivities = GetStartActivitiesRec(node.Children[0]);
                if (startActivities.Count == 1 && startActivities.Contains(string.Empty))
                {
                    for (int i = 1; i < node.Children.Count; i++)
                    {
                        startActivities.UnionWith(GetStartActivitiesRec(node.Children[i]));
                    }
                }
                return startActivities;
            }
            if (node is SequenceNode)
            {
                // must have children
                return GetStartActivitiesRec(node.Children[0]);
            }
            if (node is ExclusiveChoiceNode || node is ParallelNode)
            {
                // must have children
                HashSet<string> startActivities = new HashSet<string>();
                foreach (IProcessTreeNode child in node.Children)
                {
                    startActivities.UnionWith(GetStartActivitiesRec(child));
                }
                return startActivities;
            }
            throw new NotSupportedException("type. " + node.GetType());
        }
    }
}
