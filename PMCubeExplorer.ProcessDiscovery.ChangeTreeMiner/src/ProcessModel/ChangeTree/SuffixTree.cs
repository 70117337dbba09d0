/*
 * Generalized suffix tree over event sequences, built one trace at a time with an Ukkonen-style
 * online algorithm. put feeds the trace one event at a time. update extends every current suffix
 * by the new event, using testAndSplit to find or create the place for it and following suffix
 * links. canonize moves an active point (node plus pending events) down across whole edge labels.
 * Edges carry event lists keyed by their first event, events are compared by Name, and nodes
 * record in data the indices of the traces that reach them. getSubtreeAfterNgram walks a label
 * sequence from the root for the miner.
 */
using System;
using System.Collections.Generic;
using PMCubeExplorer.DataSelection;
using System.Linq;

namespace PMCubeExplorer.ProcessModel.ChangeTree
{
    class SuffixTree
    {
        public STNode root { get; set; }

        /// <summary>
        /// Number of traces inserted so far; it is passed as the trace index that addRef stores in
        /// nodes.
        /// </summary>
        private int index;
        /// <summary>
        /// Leaf most recently created or reached; the next leaf is linked to it through suffixNode.
        /// </summary>
        private STNode activeLeaf;
        /// <summary>
        /// True only while the event being added is the trace's last one; update then increments
        /// the active leaf's counter.
        /// </summary>
        private bool lastInInput;

        public SuffixTree()
        {
            this.index = 0;
            this.root = new STNode();
            this.activeLeaf = this.root;
            this.lastInInput = false;
        }

        /// <summary>
        /// For each event, buffer holds the pending events of the active point. update adds the
        /// event, canonize moves the active point down, and the result becomes the next parent and
        /// buffer. fullKey.Skip(i) is the label of any new leaf edge. Example: for [A,B,C] at i =
        /// 1, new leaves get the label [B,C].
        /// </summary>
        public void put(SimpleTrace key)
        {
            // Resetting to the root keeps suffix links from joining leaves of different traces.
            this.activeLeaf = this.root;
            var fullKey = key.ToSimpleEvenList();
            var currentParent = this.root;
            var buffer = new List<SimpleEvent>();
            for (int i = 0; i < key.Count; i++)
            {
                if (i == fullKey.Count - 1)
                {
                    this.lastInInput = true;
                }
                else
                {
                    this.lastInInput = false;
                }
                buffer.Add(key[i]);
                var next = this.update(currentParent, buffer, fullKey.Skip(i).ToList(), this.index);
                next = this.canonize(next.Item1, next.Item2);
                currentParent = next.Item1;
                buffer = next.Item2;
            }
            // The last leaf of this trace gets a suffix link to the final active node if it has
            // none yet.
            if ((this.activeLeaf.suffixNode == null) && (this.activeLeaf != this.root) && (this.activeLeaf != currentParent))
            {
                this.activeLeaf.suffixNode = currentParent;
            }
            // The next trace is recorded under the next index.
            this.index++;
        }


        /// <summary>
        /// Decides whether event t already follows the active point (inputs, stringPart). It
        /// returns true for an end point, or false with the node where a new leaf edge must hang.
        /// If the active point lies inside an edge, that edge is split. Example: edge [A,B,C] with
        /// stringPart [A] and t = D gives s -[A]→ r -[B,C]→ the old destination, and r is returned.
        /// </summary>
        private Tuple<bool, STNode> testAndSplit(STNode inputs, List<SimpleEvent> stringPart, SimpleEvent t, List<SimpleEvent> remainder, int value)
        {
            var canonized = this.canonize(inputs, stringPart);
            STNode s = canonized.Item1;
            stringPart = canonized.Item2;

            if (stringPart.Count > 0)
            {
                STEdge g = s.getEdge(stringPart[0]);
                List<SimpleEvent> label = g.label;

                // The event right after the active point on this edge already equals t, so nothing
                // needs inserting.
                if (label.Count > stringPart.Count && label[stringPart.Count].Name.Equals(t.Name))
                {
                    return new Tuple<bool, STNode>(true, s);
                }
                else
                {
                    // The old edge object is reused below r, so it keeps its destination and only
                    // its label shrinks.
                    var newlabel = label.Skip(stringPart.Count).ToList();
                    var r = new STNode();
                    var newedge = new STEdge(stringPart, r);

                    g.label = newlabel;
                    r.addEdge(newlabel[0], g);
                    s.addEdge(stringPart[0], newedge);
                    return new Tuple<bool, STNode>(false, r);
                }
            }
            else
            {
                // The active point is at node s itself, so the edge starting with t is looked up
                // directly.
                STEdge g = s.getEdge(t);

                if (g == null)
                {
                    return new Tuple<bool, STNode>(false, s);
                }
                // The remainder equals the edge label when it has its length and starts with it
                // (event Names compared).
                if (remainder.Count == g.label.Count && ListStartsWith(remainder, g.label))
                {
                    // The same suffix already ends at this edge's destination, so only the trace
                    // index is recorded there.
                    g.dest.addRef(value);
                    return new Tuple<bool, STNode>(true, s);
                }
                else if (ListStartsWith(remainder, g.label))
                {
                    return new Tuple<bool, STNode>(true, s);
                }
                else if (ListStartsWith(g.label, remainder))
                {
                    var r = new STNode();
                    r.addRef(value);
                    var newedge = new STEdge(remainder, r);
                    g.label = g.label.Skip(remainder.Count).ToList();
                    r.addEdge(g.label[0], g);
                    s.addEdge(t, newedge);
                    return new Tuple<bool, STNode>(false, s);
                }
                else
                {
                    // Any other mismatch also reports an end point, so update adds no leaf for it.
                    return new Tuple<bool, STNode>(true, s);
                }
            }
        }


        /// <summary>
        /// Moves down from s across every edge whose whole label is a prefix of the pending events
        /// and drops those events. Example: from the root with [A,B,C] and an edge [A,B] to n, it
        /// returns (n, [C]). Empty input comes back unchanged.
        /// </summary>
        private Tuple<STNode, List<SimpleEvent>> canonize(STNode s, List<SimpleEvent> inputstr)
        {
            if (inputstr.Count.Equals(0))
            {
                return new Tuple<STNode, List<SimpleEvent>>(s, inputstr);
            }
            else
            {
                var currentNode = s;
                var str = inputstr;
                STEdge g = s.getEdge(str[0]);

                while (g != null && this.ListStartsWith(str, g.label))
                {
                    str = str.Skip(g.label.Count).ToList();
                    currentNode = g.dest;
                    if (str.Count > 0)
                    {
                        g = currentNode.getEdge(str[0]);
                    }
                }
                return new Tuple<STNode, List<SimpleEvent>>(currentNode, str);
            }
        }

        /// <summary>
        /// True when b is a prefix of a by event Name; an empty b always matches.
        /// </summary>
        private bool ListStartsWith(List<SimpleEvent> a, List<SimpleEvent> b)
        {
            if (a.Count < b.Count)
            {
                return false;
            }
            for (int i = 0; i < b.Count; i++)
            {
                if (!a[i].Name.Equals(b[i].Name))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// One extension step. The last event of stringPart is the new event, and the events before
        /// it are the active point. While testAndSplit reports no end point, it reuses or creates a
        /// leaf labelled rest under r, links the previous leaf and previous internal node to the
        /// new ones, and moves the active point. It returns the active point for the next event.
        /// </summary>
        private Tuple<STNode, List<SimpleEvent>> update(STNode inputNode, List<SimpleEvent> stringPart, List<SimpleEvent> rest, int value)
        {
            STNode s = inputNode;
            var tempstr = stringPart;
            var new_char = stringPart[stringPart.Count - 1];

            // oldroot holds the node from the previous round that still needs a suffix link; the
            // root means none is pending.
            STNode oldroot = this.root;

            var t = this.testAndSplit(s, stringPart.Take(stringPart.Count - 1).ToList(), new_char, rest, value);
            STNode r = t.Item2;
            var end_point = t.Item1;

            while (!end_point)
            {
                STNode leaf;
                STEdge g = r.getEdge(new_char);

                if (g != null)
                {
                    leaf = g.dest;
                }
                else
                {
                    leaf = new STNode();
                    leaf.addRef(value);
                    var newedge = new STEdge(rest, leaf);
                    r.addEdge(new_char, newedge);
                }

                if (this.activeLeaf != this.root)
                {
                    if (this.lastInInput)
                    {
                        this.activeLeaf.incrementCounter();
                    }
                    this.activeLeaf.suffixNode = leaf;
                }

                this.activeLeaf = leaf;

                if (oldroot != this.root)
                {
                    oldroot.suffixNode = r;
                }

                oldroot = r;


                // Without a suffix link, the active string loses its first event. With one, the
                // link is followed and the shorter string is canonized there, and the new event is
                // appended again.
                if (s.suffixNode == null)
                {
                    tempstr = tempstr.Skip(1).ToList();
                }
                else
                {
                    var l = new List<SimpleEvent>(tempstr);
                    var canonized = this.canonize(s.suffixNode, safeCutLastChar(l));
                    s = canonized.Item1;
                    tempstr = canonized.Item2.Concat(tempstr.Skip(tempstr.Count - 1).ToList()).ToList();
                }
                // A copy is passed because safeCutLastChar shortens its argument in place.
                var copy_of_tempstr = new List<SimpleEvent>(tempstr);
                t = this.testAndSplit(s, safeCutLastChar(copy_of_tempstr), new_char, rest, value);
                r = t.Item2;
                end_point = t.Item1;
            }

            if (oldroot != this.root)
            {
                oldroot.suffixNode = r;
            }
            oldroot = this.root;

            return new Tuple<STNode, List<SimpleEvent>>(s, tempstr);
        }

        /// <summary>
        /// Removes the last event in place and returns the same list; an empty input yields a new
        /// empty list.
        /// </summary>
        private List<SimpleEvent> safeCutLastChar(List<SimpleEvent> seq)
        {
            if (seq.Count.Equals(0))
            {
                return new List<SimpleEvent>();
            }
            seq.RemoveAt(seq.Count - 1);
            return seq;
        }

        /// <summary>
        /// Console dump of the whole tree from the root.
        /// </summary>
        public void printTree()
        {
            printTree(this.root, null, 0);
        }

        /* This recursively prints out the tree to the console. */
        public void printTree(STNode node, STNode parent, int level)
        {
            Console.WriteLine("== NODE " + node.nodeNumber + ", Level " + level + ", Count = " + node.count
                                + "; Parent: " + (parent != null ? parent.nodeNumber.ToString() : "null") + "; Edges: ");

            foreach (var e in node.edges)
            {
                Console.WriteLine("Edge Label: " + outputListAsString(e.Value.label));
            }

            Console.WriteLine("Destinations:");

            foreach (var e in node.edges)
            {
                printTree(e.Value.dest, node, level + 1);
            }
        }

        /// <summary>
        /// Joins event names with " - " after each one, including the last.
        /// </summary>
        private string outputListAsString(List<SimpleEvent> list)
        {
            string s = "";

            foreach (var item in list)
            {
                s = s + item.Name + " - ";
            }

            return s;
        }

        /// <summary>
        /// Follows ngram from the root by first-event edge keys, then along each edge label by
        /// Name. A match ending at a node returns that node. A match ending inside an edge returns
        /// a new detached node whose single edge carries the rest of that label to the real
        /// destination. No match returns null. Example: root edge [A,B,C] with ngram [A,B] gives a
        /// detached node with edge [C].
        /// </summary>
        public STNode getSubtreeAfterNgram(List<SimpleEvent> ngram)
        {
            STNode node = this.root;
            STNode returnvalue = null;
            bool found_match = false;

            for (int i = 0; i < ngram.Count; i++)
            {
                Console.WriteLine("Now checking character " + i);

                found_match = false;
                STEdge g = null;
                foreach (var gg in node.edges)
                {
                    // Compares the edge key with the ngram event by Equals, which for a
                    // SimpleEvent matches on Name, as insertion does.
                    if (gg.Key.Equals(ngram[i]))
                    {
                        Console.WriteLine("Found an edge!");
                        g = gg.Value;
                        found_match = true;
                        break;
                    }
                }
                if (g != null)
                {
                    // A single-event label was already matched by its key, so only longer labels
                    // are checked event by event.
                    if (g.label.Count > 1)
                    {
                        Console.WriteLine("Label length > 1");
                        int start_i = i;
                        for (; i - start_i < g.label.Count; i++)
                        {
                            // The n-gram ran out partway along this edge.
                            if (i >= ngram.Count) //Reached an inner position in the label of an edge
                            {
                                returnvalue = new STNode();
                                var newedge = new STEdge(g.label.Skip(i - start_i).ToList(), g.dest);
                                returnvalue.addEdge(g.label[0], newedge);
                                break;
                            }
                            else if (g.label[i - start_i].Name != ngram[i].Name)
                            {
                                found_match = false;
                                break;
                            }
                        }
                        // the outer loop's increment moves on to the event after this edge
                        i = start_i + g.label.Count - 1;
                    }
                    node = g.dest;
                }
                else
                {
                    found_match = false;
                }
                if (!found_match)
                {
                    break;
                }
            }

            // Without a synthetic node, the result is the node reached, but only after a complete
            // match.
            if (returnvalue == null)
            {
                if (found_match)
                {
                    returnvalue = node;
                }
            }

            return returnvalue;
        }
    }
}
