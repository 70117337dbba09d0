/*
 * Turns a causal net process model into a view-model graph. Each task becomes a node whose tooltip
 * lists its input and output bindings with their counts, and each distinct task-to-task dependency
 * becomes an extra "arc" node flagged as an edge. ConvertToGraph builds the task nodes first,
 * because generateArcs looks up both ends of every dependency in them. It then stores the arc
 * nodes and edges in properties that the final Graph reads. The MEF-exported plugin reports
 * CausalNet as its model type and returns a new converter for each request; annotation and the V3
 * converter throw NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.GraphModel;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.ProcessModel.CausalNet;
using PMCubeExplorer.Visualization.ViewModel;

namespace PMCubeExplorer.ViewModelConverter.CausalNet
{
    /// <summary>
    /// Every Annotate call throws NotImplementedException, so callers must not ask for conformance
    /// annotation on causal net graphs.
    /// </summary>
    class CausalNetAnnotater : IAnnotater
    {
        public void Annotate(Graph graph, IConformanceCheckingResult ccResult, Dictionary<object, TGraphNode> mapping) 
        {
            throw new NotImplementedException("Conformance Checking for Causal Nets not implemented.");
        }
    }

    public class CausalNetConverter : IProcessModelConverter
    {
        public static readonly string NODE_TYPE_TASK = "task";
        public static readonly string NODE_TYPE_ARC = "arc";

        /// <summary>
        /// Task nodes keyed by task name. ConvertToGraph overwrites it on each call, and
        /// generateArcs reads it, so it must be filled before generateArcs runs.
        /// </summary>
        private Dictionary<string, TGraphNode> Tasks { get; set; }
        /// <summary>
        /// Arc nodes and their edges, both replaced by each generateArcs call.
        /// </summary>
        private HashSet<TGraphNode> Arcs { get; set; }
        private List<Tuple<TGraphNode, TGraphNode>> Edges { get; set; }

        public CausalNetConverter()
        {

        }

        public Graph ConvertToGraph(IProcessModel processModel, Dictionary<object, TGraphNode> mapping)
        {
            // The cast throws InvalidCastException if the model is not a CausalNet.
            global::PMCubeExplorer.ProcessModel.CausalNet.CausalNet causalNet = (global::PMCubeExplorer.ProcessModel.CausalNet.CausalNet)processModel;
            
            // ConvertTasks must run before generateArcs, since generateArcs looks up each arc's
            // endpoints in Tasks.
            Tasks = ConvertTasks(causalNet.Tasks, causalNet);
            generateArcs(causalNet);

            // Layout margins come from the causal net settings and are stored as strings under the
            // graph's layout keys.
            Dictionary<string, string> data = new Dictionary<string, string>();
            //change to causal net configuration
            data[Keys.Graph_LayoutMarginX] = global::PMCubeExplorer.Visualization.ViewModel.CausalNet.Properties.CausalNet.Default.LayoutMarginX.ToString();
            data[Keys.Graph_LayoutMarginY] = global::PMCubeExplorer.Visualization.ViewModel.CausalNet.Properties.CausalNet.Default.LayoutMarginY.ToString();           

            // The node list holds the task nodes followed by the arc nodes. The start node lookup
            // throws KeyNotFoundException if StartTask is not one of the tasks.
            Graph graph = new Graph(processModel.Label,
                                    Tasks.Values.Union(Arcs).ToList<TGraphNode>(), 
                                    Edges,
                                    Tasks[causalNet.StartTask],
                                    processModel.GetType())
            {
                Data = data
            };

            return graph;
        }

        /// <summary>
        /// Builds one node per task with a tooltip. For task A with input binding {B,C} seen 3
        /// times and no output bindings, the lines are "Task:A", "In:", "{B,C} (3)".
        /// </summary>
        private Dictionary<string, TGraphNode> ConvertTasks(HashSet<string> tasks, global::PMCubeExplorer.ProcessModel.CausalNet.CausalNet causalNet)
        {
            Dictionary<string, TGraphNode> Tasks = new Dictionary<string,TGraphNode>();

            foreach(string task in tasks)
            {
                TGraphNode node = CreateNode(NODE_TYPE_TASK,typeof(global::PMCubeExplorer.Visualization.ViewModel.CausalNet.Node), task);

                //create tooltip
                Dictionary<HashSet<string>, int> outBindings = causalNet.OutBindings[task];
                Dictionary<HashSet<string>, int> inBindings = causalNet.InBindings[task];
                List<string> tooltip = new List<string>();

                StringBuilder sb = new StringBuilder();
                sb.Append("Task:");
                sb.Append(task);
                tooltip.Add(sb.ToString());
                sb.Clear();

                // The "In:" header and its lines appear only when the task has input bindings, and
                // the same holds for outputs below.
                if (inBindings.Count > 0)
                {
                    tooltip.Add("In:");

                    foreach (HashSet<string> inBinding in inBindings.Keys)
                    {
                        sb.Append("{");
                        foreach (string s in inBinding)
                        {
                            sb.Append(s);

                            // Set elements are unique, so this check puts a comma after every
                            // element except the last in enumeration order. An empty binding
                            // prints as "{}".
                            if(!s.Equals(inBinding.Last()))
                            {
                                sb.Append(",");
                            }
                        }
                        sb.Append("} (");
                        sb.Append(inBindings[inBinding]);
                        sb.Append(")");

                        tooltip.Add(sb.ToString());
                        sb.Clear();
                    }
                }

                if (outBindings.Count > 0)
                {
                    tooltip.Add("Out:");

                    foreach (HashSet<string> outBinding in outBindings.Keys)
                    {
                        sb.Append("{");
                        foreach (string s in outBinding)
                        {
                            sb.Append(s);

                            if (!s.Equals(outBinding.Last()))
                            {
                                sb.Append(",");
                            }
                        }
                        sb.Append("} (");
                        sb.Append(outBindings[outBinding]);
                        sb.Append(")");

                        tooltip.Add(sb.ToString());
                        sb.Clear();
                    }
                }

                node.Data[Keys.Tooltip] = tooltip;

                Tasks.Add(task, node);
            }

            return Tasks;
        }

        private void generateArcs(global::PMCubeExplorer.ProcessModel.CausalNet.CausalNet causalNet)
        {
            // Collects distinct (task, successor) pairs. Tuple equality compares values, so output
            // bindings {B} and {B,C} of A give A→B once and A→C once.
            List<Tuple<string, string>> edges = new List<Tuple<string, string>>();

            foreach(string task in causalNet.Tasks)
            {
                Dictionary<HashSet<String>, int> outBindings = causalNet.OutBindings[task];

                foreach(HashSet<string> outBinding in outBindings.Keys)
                {
                    foreach(string inTask in outBinding)
                    {
                        // Edges run from a task to each member of its output bindings; input
                        // bindings are not used here.
                        Tuple<string, string> edge = new Tuple<string, string>(task, inTask);

                        if(!edges.Contains(edge))
                        {
                            edges.Add(edge);
                        }
                    }
                }
            }

            HashSet<TGraphNode> Arcs = new HashSet<TGraphNode>();
            List<Tuple<TGraphNode, TGraphNode>> Edges = new List<Tuple<TGraphNode, TGraphNode>>();

            foreach (Tuple<string, string> edge in edges)
            {
                // Both ends must be tasks, so a binding that names an unknown task throws
                // KeyNotFoundException.
                TGraphNode source = Tasks[edge.Item1];
                TGraphNode sink = Tasks[edge.Item2];

                // Each dependency becomes a source → arc → sink chain: one arc node and two edges.
                TGraphNode arc = CreateArc(source, sink);

                Arcs.Add(arc);
                Edges.Add(new Tuple<TGraphNode,TGraphNode>(source, arc));
                Edges.Add(new Tuple<TGraphNode,TGraphNode>(arc, sink));
            }

            this.Arcs = Arcs;
            this.Edges = Edges;
        }

        private TGraphNode CreateNode(string nodeType, Type representationType, string nodeId)
        {
            TGraphNode node = new TGraphNode(nodeId, nodeType);
            node.RepresentationType = representationType;
            return node;
        }

        private TGraphNode CreateArc(TGraphNode source, TGraphNode sink)
        {
            // Arc ids join the endpoints, so A to B gives "A-->B". IsEdge marks the node as a
            // connector rather than a task.
            TGraphNode node = new TGraphNode(CreateArcId(source.Identifier, sink.Identifier), NODE_TYPE_ARC);
            node.IsEdge = true;

            // Links are set on both sides so each node's neighbour lists agree with the Edges
            // list.
            node.AddIncoming(source);
            source.AddOutgoing(node);

            node.AddOutgoing(sink);
            sink.AddIncoming(node);

            return node;

        }

        private string CreateArcId(string from, string to)
        {
            return from + "-->" + to;
        }
    }

    /// <summary>
    /// Exported as IPlugin so MEF composition can find the converter.
    /// </summary>
    [Export(typeof(IPlugin))]
    public class CausalNetViewModelConverterPlugin : IViewModelConverterPlugin, IPlugin
    {
        public Type ModelType
        {
            get { return typeof(global::PMCubeExplorer.ProcessModel.CausalNet.CausalNet); }
        }

        /// <summary>
        /// The style argument is ignored. A fresh converter is returned each time, so its Tasks,
        /// Arcs and Edges state is never shared between callers.
        /// </summary>
        public IProcessModelConverter CreateConverter(string style = "")
        {
            return new CausalNetConverter();
        }

        public IAnnotater CreateAnnotater()
        {
            return new CausalNetAnnotater();
        }

        /// <summary>
        /// Always throws NotImplementedException.
        /// </summary>
        public IProcessModelConverter CreateConverterV3()
        {
            throw new NotImplementedException();
        }
        
        public string Name
        {
            get { return "Causal Net View Model Converter"; }
        }
    }
}
