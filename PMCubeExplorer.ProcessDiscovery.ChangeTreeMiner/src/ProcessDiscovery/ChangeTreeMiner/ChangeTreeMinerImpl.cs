/*
 * Builds a change tree, which is a tree of trace prefixes, from the distinct traces of an event
 * log. In the default mode, traces are grouped by the event at each position in turn. Each node
 * counts the traces that end at it and passes the longer traces down to new children. In n-gram
 * mode, all traces go into a generalized suffix tree, the subtree reached after the configured
 * label sequence is located, and its edges are unrolled into chains of change-tree nodes.
 * Diagnostic output is written to the console.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PMCubeExplorer.ProcessModel.ChangeTree;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.DataSelection;

namespace PMCubeExplorer.ProcessDiscovery.ChangeTreeMiner
{
    /// <summary>
    /// Miner whose behaviour is driven by the ChangeTreeMinerSettings held by the base class; each
    /// GenerateModel call builds a fresh ChangeTree.
    /// </summary>
    public class ChangeTreeMinerImpl : AbstractMiner<ChangeTreeMinerSettings>
    {
        public ChangeTreeMinerImpl(ChangeTreeMinerSettings settings) : base(settings)
        {

        }

        /// <summary>
        /// * This call is responsible for generating a process model using the settings provided via the settings property.
        /// *
        /// </summary>
        /// <returns>Changetree model</returns>
        public override IProcessModel GenerateModel(ILogMetrics metrics)
        {
            ChangeTree model = new ChangeTree();
            // Only the keys of SimpleEventLog are used, so each distinct trace enters once; the
            // dictionary's values are not read here.
            List<SimpleTrace> myList = new List<SimpleTrace>((metrics as LogMetrics).SimpleEventLog.Keys);
            if (!Settings.UseNGram)
            {
                // Grouping starts at event position 0 directly under the root.
                create_children(model.root, myList, 0);
            }
            else
            {
                Console.WriteLine("About to generate the suffix tree");
                SuffixTree suffixtree = generateSuffixTree(myList);

                //Get all the labels
                List<SimpleEvent> labels = new List<SimpleEvent>();
                // Each label becomes an event by name only, so matching against the suffix tree
                // depends on event names.
                foreach (string stringLabel in Settings.NGramLabels)
                {
                    SimpleEvent simpleEventLabel = new SimpleEvent(stringLabel);
                    labels.Add(simpleEventLabel);
                }

                // Yields the node below which every continuation of the n-gram lies, or null when
                // the n-gram does not occur.
                STNode suffixsubtreeafterngram = suffixtree.getSubtreeAfterNgram(labels);

                // No match leaves the tree with its root only.
                if (suffixsubtreeafterngram != null)
                {
                    // Only what follows the n-gram is copied; the n-gram events themselves do not
                    // appear in the model.
                    buildChangetreeFromSuffix(suffixsubtreeafterngram, model.root);
                }
            }

            return model;
        }

        /// <summary>
        /// Copies a suffix subtree into the change tree depth first. Each edge's event list becomes
        /// a chain of one CTNode per event, and the edge's destination continues below the last
        /// node of that chain. Example: an edge [B, C] under node N gives N→B→C, and the
        /// destination's edges attach under C. No counts are set on these nodes.
        /// </summary>
        private void buildChangetreeFromSuffix(STNode suffixnode, CTNode node)
        {
            foreach (KeyValuePair<SimpleEvent, STEdge> entry in suffixnode.edges)
            {
                STEdge edge = entry.Value;
                // Restarting from node for every edge makes sibling edges into sibling branches.
                CTNode current = node;
                for (int i = 0; i < edge.label.Count; i++)
                {
                    CTNode ctnode;
                    ctnode = new CTNode(edge.label[i].Name);
                    current.children.Add(ctnode);
                    current = ctnode;
                    
                }
                buildChangetreeFromSuffix(edge.dest, current);
            }
        }

        /// <summary>
        /// Inserts every trace whole; put adds all of a trace's suffixes itself. The finished tree
        /// is printed to the console.
        /// </summary>
        private SuffixTree generateSuffixTree(List<SimpleTrace> traces)
        {
            SuffixTree suffixTree = new SuffixTree();
            Console.WriteLine("Generating Suffix Tree...");
            foreach (SimpleTrace trace in traces)
            {
                suffixTree.put(trace); //add the whole trace to the suffix tree. Generalized suffix tree.
            }
            Console.WriteLine("Suffix Tree generated");
            suffixTree.printTree();
            Console.WriteLine("************************");
            return suffixTree;
        }

        /// <summary>
        /// Debug dump in preorder, using GetHashCode as a node's identity.
        /// </summary>
        private void output_tree(CTNode current, CTNode parent)
        {
            if (parent != null )
            {
                Console.WriteLine(current.label + " (Count: " + current.count + ")" + " (ID: " + current.GetHashCode() + " Parent: " + parent.label + " - " + parent.GetHashCode() + ")");
            }
            else
            {
                Console.WriteLine(current.label + " (Count: " + current.count + ")" + " (ID: " + current.GetHashCode() + " Parent: " + "null" + ")");
            }
            foreach (CTNode child in current.children)
            {
                output_tree(child, current);
            }
        }
        /// <summary>
        /// Returns how many traces have at least iterator events. Example: iterator 5 with trace
        /// lengths 3, 5 and 7 gives 2.
        /// </summary>
        private int increment_counter_only(CTNode leafnode, List<SimpleTrace> set_of_instances, int iterator)
        {
            int count = 0;
            foreach (SimpleTrace mitrace in set_of_instances)
            {
                if (mitrace.Count >= iterator)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Recursive prefix grouping at position iterator. Each trace's event at that position
        /// selects or creates a child of parent with that label. A trace ending there increments
        /// the child's count; otherwise it is queued in the child's next_instances. Only the
        /// children created in this call are then expanded at iterator + 1. Example: [A,B], [A,C]
        /// and [A] at 0 give child A with count 1 and two queued traces, which yield B and C, each
        /// with count 1.
        /// </summary>
        private void create_children(CTNode parent, List<SimpleTrace> set_of_instances, int iterator)
        {
            if (iterator >= Settings.MaxTreeDepth && Settings.UseMaxTreeDepth)
            {
                // Depth cap: every trace passed down to this call has more than iterator events,
                // so each one is added to this node's count and no deeper nodes are built.
                parent.count += increment_counter_only(parent, set_of_instances, iterator);
                return;
            }
            List<CTNode> set_of_nodes = new List<CTNode>();
            set_of_instances.ForEach(trace =>
            {
                string currentvalue = trace[iterator].Name;
                CTNode currentnode = null;
                //look for the child in the parent
                foreach (CTNode mynode in parent.children)
                {
                    if (mynode.label == currentvalue)
                    {
                        currentnode = mynode;
                        break;
                    }
                }
                //couldnt find the child, create it
                if (currentnode == null)
                {
                    // The new node is attached to parent at once, so later traces in the same loop
                    // find it by its label.
                    currentnode = create_node(currentvalue, parent);
                    set_of_nodes.Add(currentnode);
                }
                //if the token is the last item in the trace
                if (trace.ElementAtOrDefault(iterator + 1) == null)
                {
                    currentnode.count = currentnode.count + 1; // cada rama llega hasta al final
                }
                else//else add the instance to the child and create a new child
                {
                    currentnode.next_instances.Add(trace);
                }
            });
            set_of_nodes.ForEach(node =>
                {
                    // Each child is expanded with just the traces queued on it.
                    create_children(node, node.next_instances, iterator + 1);
                });
        }

        /// <summary>
        /// Creates a labelled node and attaches it as the last child of parent when a parent is
        /// given.
        /// </summary>
        private CTNode create_node(string label, CTNode parent)
        {
            CTNode newnode = new CTNode(label);
            if (parent != null)
            {
                parent.children.Add(newnode);
            }
            return newnode;
        }
    }
}
