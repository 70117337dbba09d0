using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace PMCubeExplorer.ProcessModel.ProcessMap
{
    /// <summary>
    /// Implements a process map.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ProcessMap : AbstractProcessModel
    {
        /// <summary>
        /// The set of activities which are not in clusters.
        /// </summary>
        [DataMember]
        public HashSet<Activity> Activities { get; set; }

        /// <summary>
        /// The set of clusters.
        /// </summary>
        [DataMember]
        public HashSet<Cluster> Clusters { get; set; }

        /// <summary>
        /// The set of start nodes.
        /// </summary>
        [DataMember]
        public HashSet<Node> StartNodes { get; set; }

        /// <summary>
        /// The set of end nodes.
        /// </summary>
        [DataMember]
        public HashSet<Node> EndNodes { get; set; }

        /// <summary>
        /// The set of edges.
        /// </summary>
        [DataMember]
        public HashSet<Edge> Edges { get; set; }

        /// <summary>
        /// Constructs an empty process map.
        /// </summary>
        public ProcessMap()
        {
            Activities = new HashSet<Activity>();
            Clusters = new HashSet<Cluster>();

            StartNodes = new HashSet<Node>();
            EndNodes = new HashSet<Node>();

            Edges = new HashSet<Edge>();
        }

        /// <summary>
        /// Initialize a process map by when deserializing.
        /// </summary>
        /// <param name="info">The SerializationInfo containing preloaded values for classes used.</param>
        /// <param name="context">The StreamingContext for passing additional parameters.</param>
        public ProcessMap(SerializationInfo info, StreamingContext context)
        {
            // These keys must match the names written when the map was serialized.
            Activities = (HashSet<Activity>)info.GetValue("Activities", typeof(HashSet<Activity>));
            Clusters = (HashSet<Cluster>)info.GetValue("Clusters", typeof(HashSet<Cluster>));

            StartNodes = (HashSet<Node>)info.GetValue("StartNodes", typeof(HashSet<Node>));
            EndNodes = (HashSet<Node>)info.GetValue("EndNodes", typeof(HashSet<Node>));

            Edges = (HashSet<Edge>)info.GetValue("Edges", typeof(HashSet<Edge>));
        }

        /// <summary>
        /// Method which creates a new initial cluster by the given activity and moves the activity into it.
        /// </summary>
        /// <param name="activity">The activity which should be used for creating a new cluster.</param>
        public void CreateInitialClusterFromActivity(Activity activity)
        {
            var cluster = new Cluster();
            // The cluster is added first because AddActivityToCluster expects it to be in Clusters
            // already.
            Clusters.Add(cluster);
            AddActivityToCluster(activity, cluster);
        }

        /// <summary>
        /// Method whichs adds an activity to an cluster assuming that the cluster is in <see cref="Clusters"/>.
        /// </summary>
        /// <param name="activity">The activity to be added to the cluter.</param>
        /// <param name="cluster">The cluster where the activity should be added.</param>
        public void AddActivityToCluster(Activity activity, Cluster cluster)
        {
            // The activity leaves the top-level set and the cluster takes over its start/end role
            // and its edges. Edges between the activity and this cluster are dropped rather than
            // turned into self-edges.
            cluster.Activities.Add(activity);
            Activities.Remove(activity);
            ReplaceStartAndEndNodes(activity, cluster);
            RelinkEdges(activity, cluster);
        }

        /// <summary>
        /// Merges two clusters to one cluster.
        /// </summary>
        /// <param name="cluster">The cluster which should be used for merging.</param>
        /// <param name="otherCluster">The cluster which should be merged into <paramref name="cluster"/> and which should be removed from <see cref="Clusters"/>.</param>
        public void MergeClusters(Cluster cluster, Cluster otherCluster)
        {
            // Edges running between the two clusters are dropped by RelinkEdges rather than
            // becoming self-edges on the merged cluster.
            cluster.Activities.UnionWith(otherCluster.Activities);
            Clusters.Remove(otherCluster);
            ReplaceStartAndEndNodes(otherCluster, cluster);
            RelinkEdges(otherCluster, cluster);
        }

        /// <summary>
        /// Deletes a cluster which is then no longer part of <see cref="Clusters"/>, <see cref="StartNodes"/> or <see cref="EndNodes"/>.
        /// </summary>
        /// <param name="cluster">The cluster to remove.</param>
        public void RemoveCluster(Cluster cluster)
        {
            // Edges that still point at the cluster are kept here. CleanUpEdges removes them
            // afterwards as lost edges.
            if (Clusters.Contains(cluster))
                Clusters.Remove(cluster);
            if (StartNodes.Contains(cluster))
                StartNodes.Remove(cluster);
            if (EndNodes.Contains(cluster))
                EndNodes.Remove(cluster);
        }

        /// <summary>
        /// replaceBy becomes a start or end node only if toReplace was one. If both already were,
        /// one entry remains.
        /// </summary>
        private void ReplaceStartAndEndNodes(Node toReplace, Node replaceBy)
        {
            if (StartNodes.Contains(toReplace))
            {
                StartNodes.Remove(toReplace);
                if (!StartNodes.Contains(replaceBy))
                    StartNodes.Add(replaceBy);
            }
            if (EndNodes.Contains(toReplace))
            {
                EndNodes.Remove(toReplace);
                if (!EndNodes.Contains(replaceBy))
                    EndNodes.Add(replaceBy);
            }
        }

        private void RelinkEdges(Node toReplace, Node replaceBy)
        {
            // Iterates a copy because edges are added and removed while looping.
            foreach (Edge edge in Edges.ToList())
            {
                if (edge.From == toReplace)
                {
                    // An edge that would end up going from replaceBy to replaceBy is removed and
                    // not recreated.
                    if (edge.To != replaceBy)
                    {
                        Edge newEdge = new Edge(replaceBy, edge.To);
                        // Only Correlation, Significance and Frequency move to the new edge, so
                        // duration statistics are reset. The new edge can duplicate an existing
                        // one with the same endpoints. CleanUpEdges later keeps one of them
                        // without adding up frequencies.
                        newEdge.Correlation = edge.Correlation;
                        newEdge.Significance = edge.Significance;
                        newEdge.Frequency = edge.Frequency;
                        Edges.Add(newEdge);
                    }
                    Edges.Remove(edge);
                }
                else if (edge.To == toReplace)
                {
                    if (edge.From != replaceBy)
                    {
                        Edge newEdge = new Edge(edge.From, replaceBy);
                        newEdge.Correlation = edge.Correlation;
                        newEdge.Significance = edge.Significance;
                        newEdge.Frequency = edge.Frequency;
                        Edges.Add(newEdge);
                    }
                    Edges.Remove(edge);
                }
            }
        }

        /// <summary>
        /// True if a node reaches itself through the edges.
        /// </summary>
        public override bool HasLoops()
        {
            var matrix = CreateReachabilityMatrix();
            // The diagonal is true when a node can reach itself. A single self-edge is enough.
            return matrix.Keys.Any(node => matrix.GetValue(node, node));
        }

        /// <summary>
        /// A process map has no parallel construct: its edges only say what follows what.
        /// </summary>
        public override bool HasParallelism()
        {
            return false;
        }

        public override int NumberOfEventNodes()
        {
            // Each cluster counts as one node, however many activities it holds.
            return Activities.Count + Clusters.Count;
        }

        public override HashSet<string> UniqueEventIdentfiers
        {
            get
            {
                // Only names of activities outside clusters are included, and repeated names
                // collapse into one entry.
                var uniqueEventIdentifiers = new HashSet<string>(Activities.Select(item => item.Name));
                return uniqueEventIdentifiers;
            }
        }

        public override int NumberOfActivities
        {
            // Activities inside clusters are not counted.
            get { return Activities.Count; }
        }

        /// <summary>
        /// Create a readable string representation of the process map.
        /// </summary>
        /// <returns>A string representation of the process map.</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Activities ({0}):\n", Activities.Count);
            // Each section lists its set in enumeration order, which the HashSet does not define.
            sb.Append(String.Join("\n", Activities));
            sb.AppendFormat("\n\nClusters ({0}):\n", Clusters.Count);
            sb.Append(String.Join("\n", Clusters));
            sb.AppendFormat("\n\nStart nodes ({0}):\n", StartNodes.Count);
            sb.Append(String.Join("\n", StartNodes));
            sb.AppendFormat("\n\nEnd nodes ({0}):\n", EndNodes.Count);
            sb.Append(String.Join("\n", EndNodes));
            sb.AppendFormat("\n\nEdges ({0}):\n", Edges.Count);
            sb.Append(String.Join("\n", Edges));
            return sb.ToString();
        }

        /// <summary>
        /// Creates a <see cref="ReachabilityMatrix"/> of the process map.
        /// </summary>
        /// <returns>Returns a <see cref="ReachabilityMatrix"/> of the process map.</returns>
        public ReachabilityMatrix CreateReachabilityMatrix()
        {
            // Only top-level activities and clusters become matrix keys.
            var nodes = new List<Node>(Activities);
            nodes.AddRange(Clusters);
            var matrix = new ReachabilityMatrix(nodes);

            foreach (var node in nodes)
            {
                var successors = Edges.Where(edge => edge.From == node).Select(edge => edge.To);
                foreach (var successor in successors)
                    CollectFollowersRec(node, successor, new HashSet<Node>(), matrix);
            }

            return matrix;
        }

        /// <summary>
        /// Marks everything reachable from startNode. Each branch gets its own copy of visited, so
        /// all simple paths are walked, which grows quickly with branching. A revisited node is
        /// still marked before the walk stops. For A→B→A, walking from A marks (A,B), then (A,A),
        /// then stops at B, so the diagonal entry for A becomes true.
        /// </summary>
        private void CollectFollowersRec(Node startNode, Node current, HashSet<Node> visited, ReachabilityMatrix reachabilityMatrix)
        {
            try
            {
                reachabilityMatrix.SetValue(startNode, current, true);
            }
            catch (Exception e)
            {
                throw e;
            }

            if (!visited.Contains(current))
            {
                visited.Add(current);

                var followers = Edges.Where(edge => edge.From == current).Select(edge => edge.To);
                foreach (var follower in followers)
                    CollectFollowersRec(startNode, follower, new HashSet<Node>(visited), reachabilityMatrix);
            }
        }

        /// <summary>
        /// This functions returns a node from <see cref="Activities"/> or <see cref="Clusters"/> which matches the supplied name. If no node could be found, null is returned.
        /// </summary>
        /// <param name="eventName">The event name of the searched node. If no node could be found by this name, null is returned.</param>
        /// <returns>Returns the first event which matches the supplied name or null if no node matches the supplied name.</returns>
        public Node GetNodeByEventName(string eventName)
        {
            Node result;
            // Top-level activities are searched before clusters. A match inside a cluster returns
            // the whole cluster.
            result = Activities.FirstOrDefault(activity => activity.Name == eventName);
            if (result == null)
                result = Clusters.FirstOrDefault(cluster => cluster.Activities.Any(activity => activity.Name == eventName));
            return result;
        }

        /// <summary>
        /// Removes lost edges and duplicated edges.
        /// </summary>
        public void CleanUpEdges()
        {
            // An edge is lost when an Activity or Cluster endpoint is no longer in the map.
            // Endpoints of other Node types are never treated as lost.
            Edges.RemoveWhere(edge => (edge.From is Activity && !Activities.Contains(edge.From)) || (edge.From is Cluster && !Clusters.Contains(edge.From))
                || (edge.To is Activity && !Activities.Contains(edge.To)) || (edge.To is Cluster && !Clusters.Contains(edge.To)));

            var edgesSeen = new HashSet<Edge>();
            var comparer = new EdgeEqualityComparer();
            foreach (var edge in Edges.ToList())
            {
                // Enumerable.Contains with a comparer scans edgesSeen with its Equals, so endpoint
                // duplicates are found one by one. The first edge met in enumeration order is
                // kept.
                if (edgesSeen.Contains(edge, comparer))
                    Edges.Remove(edge);
                else
                    edgesSeen.Add(edge);
            }
        }
    }
}
