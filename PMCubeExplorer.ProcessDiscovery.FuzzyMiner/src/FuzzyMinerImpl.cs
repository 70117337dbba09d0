/*
 * Builds a simplified process map from log metrics in fixed stages. A dependency graph becomes one
 * activity per node and one edge per follower pair, and unary and binary metrics are attached.
 * Pairs of edges running both ways are then resolved, edges are kept per node by a utility cutoff,
 * and activities of low significance are grouped into clusters that are merged or removed. The
 * four mapping dictionaries are instance state rebuilt on each GenerateModel call, and every later
 * stage translates between graph nodes and map elements through them, so the stages must run in
 * the order GenerateModel calls them.
 */
using log4net;
using PMCubeExplorer.Commons;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.ProcessDiscovery.FuzzyMiner.Metric;
using PMCubeExplorer.ProcessDiscovery.Model;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.ProcessModel.ProcessMap;
using System;
using System.Collections.Generic;
using System.Linq;
#pragma warning disable 1591

namespace PMCubeExplorer.ProcessDiscovery.FuzzyMiner
{
    /// <summary>
    ///     Fuzzy miner implementation following the original paper: "Fuzzy Mining - Adaptive Process Simplification Based on Multi-
    ///     perspective Metrics"
    /// </summary>
    public class FuzzyMinerImpl : AbstractMiner<FuzzyMinerSettings>
    {
        private static readonly ILog _Logger = LogManager.GetLogger(typeof(FuzzyMinerImpl));

        /// <summary>
        /// Maps each dependency graph node to the Activity created for it in InitializeProcessMap;
        /// filled once per GenerateModel call and read by the later stages and by the metric
        /// objects.
        /// </summary>
        private Dictionary<DependencyGraphNode, Activity> NodeMapping { get; set; }

        /// <summary>
        /// Maps a (source, target) node pair to its edge. Lookups build new Tuple instances, which
        /// find entries because Tuple compares its components rather than references; a pair with
        /// no follower relation makes the indexer throw KeyNotFoundException.
        /// </summary>
        private Dictionary<Tuple<DependencyGraphNode, DependencyGraphNode>, Edge> EdgeMapping { get; set; }

        /// <summary>
        /// Reverse of NodeMapping; here it is only filled and handed to the metric objects.
        /// </summary>
        private Dictionary<Activity, DependencyGraphNode> NodeMappingInverse { get; set; }

        /// <summary>
        /// Reverse of EdgeMapping; like NodeMappingInverse, only filled and passed to the metric
        /// objects here.
        /// </summary>
        private Dictionary<Edge, Tuple<DependencyGraphNode, DependencyGraphNode>> EdgeMappingInverse { get; set; }

        public FuzzyMinerImpl(FuzzyMinerSettings fmSettings) : base(fmSettings)
        {
        }

        /// <summary>
        /// Returns null, without touching any state, when metrics is not a LogMetrics. Otherwise
        /// the mapping dictionaries are replaced first, so a repeated call on the same instance
        /// starts clean instead of failing on duplicate Add calls in InitializeProcessMap.
        /// </summary>
        public override IProcessModel GenerateModel(ILogMetrics metrics)
        {
            var logMetrics = metrics as LogMetrics;
            if (logMetrics != null) {
                NodeMapping = new Dictionary<DependencyGraphNode, Activity>();
                EdgeMapping = new Dictionary<Tuple<DependencyGraphNode, DependencyGraphNode>, Edge>();
                NodeMappingInverse = new Dictionary<Activity, DependencyGraphNode>();
                EdgeMappingInverse = new Dictionary<Edge, Tuple<DependencyGraphNode, DependencyGraphNode>>();

                //create and prepare the dependency graph
                if (_Logger.IsDebugEnabled) _Logger.Debug("creating dependency graph");
                var dg = MinerUtil.CreateDependencyGraph(logMetrics);
                if (_Logger.IsDebugEnabled) _Logger.DebugFormat("{0}{1}", "dependency graph:\n", dg);

                //create the initial process map
                if (_Logger.IsDebugEnabled) _Logger.Debug("creating process map");
                // Must run before CalculateMetrics, because it fills the mappings that the metric
                // objects are initialised with.
                var processMap = InitializeProcessMap(dg);
                if (_Logger.IsDebugEnabled) _Logger.DebugFormat("{0}{1}", "process map:\n", processMap);


                //calculate significance/correlation metrics and add to graph
                if (_Logger.IsDebugEnabled) _Logger.Debug("Calculating metrics");
                // Attaches the significance and correlation values that conflict resolution, edge
                // filtering and clustering all read.
                CalculateMetrics(processMap, logMetrics, dg);

                //apply conflict resolution
                if (_Logger.IsDebugEnabled) _Logger.Debug("Applying conflict resolution");
                ApplyConflictResolution(processMap, dg);
                if (_Logger.IsDebugEnabled) _Logger.Debug("conflict resolution done");
                if (_Logger.IsDebugEnabled) _Logger.DebugFormat("{0}{1}", "process map:\n", processMap);

                if (_Logger.IsDebugEnabled) _Logger.Debug("Filtering edges");
                // Filtering only considers edges left after conflict resolution, so an edge
                // removed there cannot come back.
                FilterEdges(processMap, dg);
                if (_Logger.IsDebugEnabled) _Logger.Debug("filtering edges done");
                if (_Logger.IsDebugEnabled) _Logger.DebugFormat("{0}{1}", "process map:\n", processMap);

                if (_Logger.IsDebugEnabled) _Logger.Debug("applying node aggregation and abstraction");
                ApplyNodeAggregationAndAbstraction(processMap, dg);

                processMap.CleanUpEdges();

                // If no start node remains after abstraction, each cluster holding the activity of
                // any dependency graph start node becomes a start node; the break stops one
                // cluster from being added once per matching start node.
                if (!processMap.StartNodes.Any()) {
                    foreach (Cluster cluster in processMap.Clusters) {
                        foreach (DependencyGraphNode dependencyGraphNode in dg.StartNodes) {
                            if (cluster.Activities.Contains(NodeMapping[dependencyGraphNode])) {
                                processMap.StartNodes.Add(cluster);
                                break;
                            }
                        }
                    }
                }

                if (_Logger.IsDebugEnabled) _Logger.DebugFormat("resulting process map:\n{0}", processMap);
                return processMap;
            }

            return null;
        }

        /// <summary>
        /// Creates the three metric objects chosen in Settings and initialises each with the graph
        /// and all four mappings before any Calculate call. Activities receive significance and
        /// their event count by name; edges receive significance and correlation, and only edges
        /// joining two activities get a frequency, read from DirectFollowers by the two names.
        /// </summary>
        private void CalculateMetrics(ProcessMap processMap, LogMetrics logMetrics, DependencyGraph dg)
        {
            IUnarySignificance unarySignificanceMetric = Settings.UnarySignificance.CreateMetric();
            IBinarySignificance binarySignificanceMetric = Settings.BinarySignificance.CreateMetric();
            IBinaryCorrelation binaryCorrelationMetric = Settings.BinaryCorrelation.CreateMetric();

            unarySignificanceMetric.Init(logMetrics, dg, NodeMapping, EdgeMapping, NodeMappingInverse, EdgeMappingInverse);
            foreach (var node in processMap.Activities) {
                node.Significance = unarySignificanceMetric.Calculate(node);
                node.Frequency = logMetrics.EventCount[node.Name];
                if (_Logger.IsDebugEnabled)
                    _Logger.DebugFormat("calculated significance for activity {0}: {1}", node, node.Significance);
            }

            binarySignificanceMetric.Init(logMetrics, dg, NodeMapping, EdgeMapping, NodeMappingInverse, EdgeMappingInverse);
            binaryCorrelationMetric.Init(logMetrics, dg, NodeMapping, EdgeMapping, NodeMappingInverse, EdgeMappingInverse);
            foreach (var edge in processMap.Edges) {
                edge.Significance = binarySignificanceMetric.Calculate(edge);
                edge.Correlation = binaryCorrelationMetric.Calculate(edge);
                if (edge.From is Activity && edge.To is Activity) {
                    edge.Frequency = logMetrics.DirectFollowers.GetValue(((Activity) edge.From).Name, ((Activity) edge.To).Name);
                }
                if (_Logger.IsDebugEnabled)
                    _Logger.DebugFormat("calculated significance/correlation for edge {0}: {1} / {2}", edge,
                                        edge.Significance, edge.Correlation);
            }
        }

        /// <summary>
        /// Handles each pair of nodes that follow each other in both directions. If both relative
        /// significances reach PreserveThreshold, both edges stay; otherwise a difference above
        /// RatioThreshold removes the weaker edge, and a smaller one removes both as concurrency.
        /// Example: values 0.45 and 0.1 with PreserveThreshold 0.6 and RatioThreshold 0.2: 0.1 is
        /// below 0.6 and the difference 0.35 exceeds 0.2, so the weaker follower-to-node edge is
        /// dropped.
        /// </summary>
        private void ApplyConflictResolution(ProcessMap processMap, DependencyGraph dg)
        {
            var processedNodes = new HashSet<DependencyGraphNode>();
            var edges = processMap.Edges;

            double curSignificance1;
            double curSignificance2;
            double significanceDifference;
            Edge edgeToRemove;
            Edge edge;

            foreach (var node in dg.Nodes) {
                foreach (var follower in node.Followers.Keys) {
                    // Adding node to processedNodes makes the later visit from the follower's side
                    // skip this pair, because node then counts as processed.
                    if (follower.Followers.ContainsKey(node) && !processedNodes.Contains(follower)) {
                        //conflict
                        processedNodes.Add(node);

                        if (_Logger.IsDebugEnabled)
                            _Logger.DebugFormat("found conflicting nodes: {0} <==> {1}", node.Name, follower.Name);

                        // curSignificance1 scores the node-to-follower edge, curSignificance2 the
                        // follower-to-node edge.
                        curSignificance1 = RelativeSignificance(node, follower, edges);
                        curSignificance2 = RelativeSignificance(follower, node, edges);
                        if (_Logger.IsDebugEnabled)
                            _Logger.DebugFormat("relative significances: {0} / {1}", curSignificance1,
                                                curSignificance2);
                        if (curSignificance1 < Settings.PreserveThreshold ||
                            curSignificance2 < Settings.PreserveThreshold) {
                            significanceDifference = Math.Abs(curSignificance1 - curSignificance2);
                            if (significanceDifference > Settings.RatioThreshold) {
                                edgeToRemove = null;
                                //remove the less significant edge
                                if (curSignificance1 < curSignificance2) {
                                    edgeToRemove =
                                        EdgeMapping[
                                            new Tuple<DependencyGraphNode, DependencyGraphNode>(node, follower)];
                                } else {
                                    edgeToRemove =
                                        EdgeMapping[
                                            new Tuple<DependencyGraphNode, DependencyGraphNode>(follower, node)];
                                }
                                if (_Logger.IsDebugEnabled)
                                    _Logger.DebugFormat("removing less significant edge: {0}", edgeToRemove);
                                // The edge stays in EdgeMapping, so only the map's edge set
                                // reflects the removal.
                                processMap.Edges.Remove(edgeToRemove);
                            } else {
                                edge =
                                    EdgeMapping[
                                        new Tuple
                                            <DependencyGraphNode, DependencyGraphNode>(node,
                                                                                       follower)];
                                processMap.Edges.Remove(edge);
                                edge =
                                    EdgeMapping[
                                        new Tuple
                                            <DependencyGraphNode, DependencyGraphNode>(follower,
                                                                                       node)];
                                processMap.Edges.Remove(edge);
                                if (_Logger.IsDebugEnabled)
                                    _Logger.Debug("detected concurrency: removing both edges");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Averages two shares of the a-to-b edge's significance: its share among a's outgoing
        /// edges and its share among b's incoming edges, both counting only edges in the given set.
        /// Example: significance 0.4, outgoing sum 0.8 and incoming sum 1.0 give 0.5*0.5 + 0.5*0.4
        /// = 0.45. The a-to-b value is read from EdgeMapping even if that edge is no longer in the
        /// set, and a zero sum makes the double division yield infinity or NaN instead of throwing.
        /// </summary>
        private double RelativeSignificance(DependencyGraphNode a, DependencyGraphNode b, HashSet<Edge> edges)
        {
            IEnumerable<Edge> followingEdges = GetFollowerEdges(a, edges);
            IEnumerable<Edge> predecessorEdges = GetPredecessorEdges(b, edges);

            double followerSignificanceSum = followingEdges.Select(item => item.Significance).Sum();
            double predecessorSignificanceSum = predecessorEdges.Select(item => item.Significance).Sum();
            double relSignificance = EdgeMapping[new Tuple<DependencyGraphNode, DependencyGraphNode>(a, b)].Significance;

            return 0.5 * relSignificance / followerSignificanceSum + 0.5 * relSignificance / predecessorSignificanceSum;
        }

        /// <summary>
        /// Collects a's outgoing edges from EdgeMapping, one per key in a.Followers, keeping only
        /// those still present in the given set.
        /// </summary>
        private IEnumerable<Edge> GetFollowerEdges(DependencyGraphNode a, HashSet<Edge> edges)
        {
            var result = new List<Edge>();
            Tuple<DependencyGraphNode, DependencyGraphNode> nodeTuple;
            Edge curEdge;
            foreach (var follower in a.Followers.Keys) {
                nodeTuple = new Tuple<DependencyGraphNode, DependencyGraphNode>(a, follower);
                curEdge = EdgeMapping[nodeTuple];
                if (edges.Contains(curEdge)) {
                    result.Add(curEdge);
                }
            }
            return result;
        }

        /// <summary>
        /// Counterpart of GetFollowerEdges for b's incoming edges. EdgeMapping is built from
        /// Followers alone, so each Predecessors entry needs a matching Followers entry on the
        /// predecessor, or the lookup throws KeyNotFoundException.
        /// </summary>
        private IEnumerable<Edge> GetPredecessorEdges(DependencyGraphNode b, HashSet<Edge> edges)
        {
            var result = new List<Edge>();
            Tuple<DependencyGraphNode, DependencyGraphNode> nodeTuple;
            Edge curEdge;
            foreach (var predecessor in b.Predecessors.Keys) {
                nodeTuple = new Tuple<DependencyGraphNode, DependencyGraphNode>(predecessor, b);
                curEdge = EdgeMapping[nodeTuple];
                if (edges.Contains(curEdge)) {
                    result.Add(curEdge);
                }
            }
            return result;
        }

        /// <summary>
        /// Judges every node's incoming and outgoing edges as separate groups. An edge survives if
        /// it passes the cutoff in at least one group it belongs to, that is among its source's
        /// outgoing or its target's incoming edges. Groups are read from the edge set as it stood
        /// on entry, and the union of survivors replaces the map's edges at the end, so edges that
        /// pass in no group are dropped.
        /// </summary>
        private void FilterEdges(ProcessMap processMap, DependencyGraph dg)
        {
            var edgesToPreserve = new HashSet<Edge>();
            var edges = processMap.Edges;

            IEnumerable<Edge> predecessorEdges, followerEdges;
            foreach (DependencyGraphNode node in dg.Nodes) {
                predecessorEdges = GetPredecessorEdges(node, edges);
                followerEdges = GetFollowerEdges(node, edges);

                if (_Logger.IsDebugEnabled) _Logger.DebugFormat("filtering incoming edges of node {0}", node.Name);
                FilterEdges(predecessorEdges, edgesToPreserve);
                if (_Logger.IsDebugEnabled) _Logger.DebugFormat("filtering outgoing edges of node {0}", node.Name);
                FilterEdges(followerEdges, edgesToPreserve);
            }
            processMap.Edges = edgesToPreserve;
        }


        /// <summary>
        /// Scores each edge of one group by Utility and rescales the scores with MathUtil.Normalize
        /// against the group's own minimum and maximum. Edges scoring at least EdgeCutoff are added
        /// to edgesToPreserve. Because scaling is per group, the same edge can pass for one node
        /// and fail for another.
        /// </summary>
        private void FilterEdges(IEnumerable<Edge> edges, HashSet<Edge> edgesToPreserve)
        {
            var edgesList = edges.ToList();
            // An empty group is skipped; Min and Max over no values would throw
            // InvalidOperationException.
            if (edgesList.Any()) {
                var edgeUtilityMap = new Dictionary<Edge, double>();
                foreach (var edge in edgesList) {
                    edgeUtilityMap.Add(edge, Utility(edge));
                }

                if (_Logger.IsDebugEnabled) {
                    _Logger.Debug("edge utilities:");
                    foreach (KeyValuePair<Edge, double> pair in edgeUtilityMap) {
                        _Logger.DebugFormat("{0}: {1}", pair.Key, pair.Value);
                    }
                }

                var minUtility = edgeUtilityMap.Values.Min();
                double maxUtility = edgeUtilityMap.Values.Max();
                if (_Logger.IsDebugEnabled) _Logger.DebugFormat("min utility: {0}", minUtility);
                if (_Logger.IsDebugEnabled) _Logger.DebugFormat("max utility: {0}", maxUtility);
                foreach (var key in edgeUtilityMap.Keys.ToList()) {
                    edgeUtilityMap[key] = MathUtil.Normalize(edgeUtilityMap[key], minUtility, maxUtility);
                    if (_Logger.IsDebugEnabled)
                        _Logger.DebugFormat("normalized utility: {0} {1}", key, edgeUtilityMap[key]);
                }

                // filteredEdges is a lazy query, evaluated once for the debug log and again by
                // ToList below.
                var filteredEdges =
                    edgeUtilityMap.Keys.ToList().Where(edge => edgeUtilityMap[edge] >= Settings.EdgeCutoff);
                if (_Logger.IsDebugEnabled) {
                    _Logger.DebugFormat("Edges above cutoff ({0})", Settings.EdgeCutoff);
                    foreach (Edge edge in filteredEdges) {
                        _Logger.Debug(edge.ToString());
                    }
                }
                var resultList = filteredEdges.ToList();
                // If no edge of the group reaches the cutoff, the group adds nothing, and its
                // edges survive only if another group keeps them.
                if (resultList.Any()) {
                    edgesToPreserve.UnionWith(resultList);
                } else {
                    if (_Logger.IsDebugEnabled) _Logger.Debug("all edges removed");
                }
            }
        }

        /// <summary>
        /// Blends significance and correlation, with UtilityRatio as the weight on significance.
        /// Example: ratio 0.75, significance 0.8 and correlation 0.4 give 0.6 + 0.1 = 0.7.
        /// </summary>
        private double Utility(Edge edge)
        {
            return Settings.UtilityRatio * edge.Significance +
                   (1 - Settings.UtilityRatio) * edge.Correlation;
        }

        /// <summary>
        /// Runs the four clustering steps in a fixed order: soft activities are clustered, clusters
        /// merge along edges, clusters with no edge are dropped, and clusters holding a single
        /// activity are dropped with their neighbours bridged where possible.
        /// </summary>
        private void ApplyNodeAggregationAndAbstraction(ProcessMap processMap, DependencyGraph dg)
        {
            if (_Logger.IsDebugEnabled) _Logger.Debug("Node aggregation: building initial clusters");
            BuildInitialClusters(processMap);
            if (_Logger.IsDebugEnabled) _Logger.DebugFormat("Process map:\n{0}", processMap);

            if (_Logger.IsDebugEnabled) _Logger.Debug("Node aggregation: merging clusters");
            MergeClusters(processMap);
            if (_Logger.IsDebugEnabled) _Logger.DebugFormat("Process map:\n{0}", processMap);

            if (_Logger.IsDebugEnabled) _Logger.Debug("Abstraction: removing isolated clusters");
            RemoveIsolatedClusters(processMap);
            if (_Logger.IsDebugEnabled) _Logger.DebugFormat("Process map:\n{0}", processMap);

            if (_Logger.IsDebugEnabled) _Logger.Debug("Abstraction: removing singular clusters");
            RemoveSingularClusters(processMap);
        }

        /// <summary>
        /// Treats activities whose significance is below NodeCutoff as soft, taking the list before
        /// the map changes. Each soft activity looks at its most correlated neighbour. An activity
        /// neighbour leads to a new cluster built from the soft activity, a cluster neighbour takes
        /// the activity in, and an activity with no edges is left alone.
        /// </summary>
        private void BuildInitialClusters(ProcessMap processMap)
        {
            IEnumerable<Activity> softNodes =
                processMap.Activities.Where(activity => activity.Significance < Settings.NodeCutoff).ToList();

            foreach (var activity in softNodes) {
                // connections is lazy and is read inside GetMostHighlyCorrelatedNode, so it sees
                // the edges as they stand after the earlier soft activities were handled.
                IEnumerable<Edge> connections = processMap.Edges.Where(edge => edge.From == activity || edge.To == activity);
                Node highlyCorrelatedNode = GetMostHighlyCorrelatedNode(activity, connections);
                if (highlyCorrelatedNode != null) {
                    if (highlyCorrelatedNode is Activity) {
                        if (_Logger.IsDebugEnabled)
                            _Logger.DebugFormat("creating initial cluster for activity {0}", activity);
                        processMap.CreateInitialClusterFromActivity(activity);
                    } else if (highlyCorrelatedNode is Cluster) {
                        if (_Logger.IsDebugEnabled)
                            _Logger.DebugFormat("adding activity {0} to cluster {1}", activity,
                                                highlyCorrelatedNode);
                        processMap.AddActivityToCluster(activity, highlyCorrelatedNode as Cluster);
                    }
                }
            }
        }
        
        /// <summary>
        /// Works on a copy of the cluster list because merging changes the map's clusters. A
        /// cluster merges with its most correlated predecessor only if every incoming edge comes
        /// from a cluster, and with its most correlated successor under the same rule for outgoing
        /// edges. A cluster with no incoming edges passes the All check, since All is true on an
        /// empty sequence, but it has no candidate, so nothing merges.
        /// </summary>
        private void MergeClusters(ProcessMap processMap)
        {
            IEnumerable<Edge> incomingEdges;
            bool incomingMergeIsAllowed;
            IEnumerable<Edge> outgoingEdges;
            bool outgoingMergeIsAllowed;
            foreach (var cluster in processMap.Clusters.ToList()) {
                incomingEdges = processMap.Edges.Where(edge => edge.To == cluster);
                incomingMergeIsAllowed = incomingEdges.All(edge => edge.From is Cluster);
                CheckAndMergeClusters(incomingMergeIsAllowed, cluster, incomingEdges, processMap);

                // The outgoing query runs after the incoming merge, so it sees any edge changes
                // that merge made.
                outgoingEdges = processMap.Edges.Where(edge => edge.From == cluster);
                outgoingMergeIsAllowed = outgoingEdges.All(edge => edge.To is Cluster);
                CheckAndMergeClusters(outgoingMergeIsAllowed, cluster, outgoingEdges, processMap);
            }
        }

        /// <summary>
        /// Removes every cluster that no edge starts or ends at, iterating over a copy of the
        /// clusters while removing them.
        /// </summary>
        private static void RemoveIsolatedClusters(ProcessMap processMap)
        {
            foreach (var cluster in processMap.Clusters.ToList()) {
                if (processMap.Edges.Where(edge => edge.From == cluster || edge.To == cluster).Count() == 0) {
                    if (_Logger.IsDebugEnabled) _Logger.DebugFormat("removing isolated cluster {0}", cluster);
                    processMap.RemoveCluster(cluster);
                }
            }
        }

        /// <summary>
        /// For each cluster holding exactly one activity, picks its most correlated predecessor and
        /// successor. When both exist, an edge joining them is added unless the set already
        /// contains an equal edge; then the cluster and its incoming and outgoing edges are
        /// removed. Example: for A -&gt; C -&gt; B with C a one-activity cluster, the result is A
        /// -&gt; B.
        /// </summary>
        private void RemoveSingularClusters(ProcessMap processMap)
        {
            IEnumerable<Cluster> singularClusters = processMap.Clusters.Where(cluster => cluster.Activities.Count == 1);
            foreach (var singularCluster in singularClusters.ToList()) {
                //reconnect other nodes if necessary
                IEnumerable<Edge> incomingEdges =
                    processMap.Edges.Where(edge => edge.To == singularCluster);
                Node leftNode = GetMostHighlyCorrelatedNode(singularCluster, incomingEdges);

                IEnumerable<Edge> outgoingEdges =
                    processMap.Edges.Where(edge => edge.From == singularCluster);
                Node rightNode = GetMostHighlyCorrelatedNode(singularCluster, outgoingEdges);

                if (leftNode != null && rightNode != null) {
                    //This a transitive edge, there might already be a direct edge
                    var transitiveEdge = new Edge(leftNode, rightNode);
                    // The new edge is a fresh instance, so this check finds an existing direct
                    // edge only through Edge equality.
                    if (!processMap.Edges.Contains(transitiveEdge)) {
                        if (_Logger.IsDebugEnabled) _Logger.DebugFormat("adding transitive edge {0}", transitiveEdge);
                        processMap.Edges.Add(transitiveEdge);
                    }
                }
                processMap.RemoveCluster(singularCluster);
                // The lazy edge queries are turned into lists first, so ExceptWith does not
                // enumerate the same set it removes from.
                processMap.Edges.ExceptWith(incomingEdges.ToList());
                processMap.Edges.ExceptWith(outgoingEdges.ToList());
                if (_Logger.IsDebugEnabled)
                    _Logger.DebugFormat("removing singular cluster {0}", singularCluster);
                if (_Logger.IsDebugEnabled)
                    _Logger.DebugFormat("removing incoming edges {0}", string.Join(" ; ", incomingEdges));
                if (_Logger.IsDebugEnabled)
                    _Logger.DebugFormat("removing outgoing edges {0}", string.Join(" ; ", outgoingEdges));
            }
        }

        /// <summary>
        /// Merges only when isMergeAllowed holds and the most correlated neighbour is a cluster;
        /// the as cast turns an activity neighbour into null, which skips the merge.
        /// </summary>
        private void CheckAndMergeClusters(bool isMergeAllowed, Cluster cluster, IEnumerable<Edge> edges, ProcessMap processMap)
        {
            if (isMergeAllowed) {
                var clusterToMerge = GetMostHighlyCorrelatedNode(cluster, edges) as Cluster;
                if (clusterToMerge != null) {
                    if (_Logger.IsDebugEnabled)
                        _Logger.DebugFormat("merging cluster {0} with {1}", cluster, clusterToMerge);
                    processMap.MergeClusters(cluster, clusterToMerge);
                }
            }
        }

        /// <summary>
        /// Returns the endpoint opposite node on the edge with the highest correlation, or null
        /// when connections is empty. Starting at -1 lets an edge with correlation 0 still be
        /// chosen. On a tie the first edge enumerated wins: correlations 0.2, 0.7 and 0.7 pick the
        /// far end of the first 0.7 edge.
        /// </summary>
        private Node GetMostHighlyCorrelatedNode(Node node, IEnumerable<Edge> connections)
        {
            Node result = null;
            double highestCorrelation = -1;
            foreach (var edge in connections) {
                if (edge.Correlation > highestCorrelation) {
                    highestCorrelation = edge.Correlation;
                    result = (edge.From == node) ? edge.To : edge.From;
                }
            }
            return result;
        }

        /// <summary>
        /// Creates one activity per dependency graph node, records it in both node mappings and
        /// copies the start and end flags. It then creates one edge per (node, follower) pair and
        /// records it in both edge mappings. Dictionary.Add throws on a duplicate key, which is why
        /// GenerateModel replaces the dictionaries before calling this.
        /// </summary>
        private ProcessMap InitializeProcessMap(DependencyGraph dg)
        {
            var processMap = new ProcessMap();
            foreach (var node in dg.Nodes) {
                Activity activity = CreateActivity(node);
                NodeMapping.Add(node, activity);
                NodeMappingInverse.Add(activity, node);
                if (node.IsEndNode) processMap.EndNodes.Add(activity);
                if (node.IsStartNode) processMap.StartNodes.Add(activity);
            }
            processMap.Activities.AddAll(NodeMapping.Values);

            // Runs after every node is mapped, since each edge looks up both of its endpoints in
            // NodeMapping.
            foreach (var node in dg.Nodes) {
                foreach (var follower in node.Followers.Keys) {
                    var edge = new Edge(NodeMapping[node], NodeMapping[follower]);
                    var correspondingNodes = new Tuple<DependencyGraphNode, DependencyGraphNode>(node, follower);
                    EdgeMapping.Add(correspondingNodes, edge);
                    EdgeMappingInverse.Add(edge, correspondingNodes);
                }
            }
            processMap.Edges.AddAll(EdgeMapping.Values);
            return processMap;
        }

        /// <summary>
        /// The activity carries only the node's name; its significance and frequency are set later
        /// in CalculateMetrics.
        /// </summary>
        private Activity CreateActivity(DependencyGraphNode node)
        {
            return new Activity
                   {
                       Name = node.Name
                   };
        }
    }
}
#pragma warning restore 1591
