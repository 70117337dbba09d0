/*
 * Turns a process tree into a Petri net from the leaves up. ConvertRec converts every child before
 * its parent, and each helper returns the entry and exit transition of the fragment it built.
 * Parent helpers join child fragments only through places placed between those transitions. All
 * places and transitions created go into the two sets, which Convert resets on each call and
 * finally hands to the net, after wrapping the root fragment between a start and an end place.
 */
using System;
using System.Collections.Generic;
using PMCubeExplorer.ProcessModel.PetriNet;
using PMCubeExplorer.ProcessModel.ProcessTree;

namespace PMCubeExplorer.ProcessModel.Converter.ProcessTreeToPetriNetConverter {

    /// <summary>
    /// This converter takes a <see cref="ProcessTree.ProcessTree"/>.
    /// It returns a <see cref="PetriNet.PetriNet"/> that can reproduce all traces that the
    /// process tree could reproduce.
    /// </summary>
    public class ProcessTreeToPetriNetConverter : IConverter {
        
        /// <summary>
        /// Collect every transition and place created during one Convert call; the recursive
        /// helpers add to them, and Convert copies them into the net at the end.
        /// </summary>
        private HashSet<Transition> Transitions { get; set; }
        private HashSet<Place> Places { get; set; }

        /// <summary>
        /// Initializes an instance of type <see cref="ProcessTreeToPetriNetConverter"/>
        /// </summary>
        public ProcessTreeToPetriNetConverter() {
        }

        /// <summary>
        /// Converts a <see cref="IProcessModel"/> of type <see cref="ProcessTree.ProcessTree"/> into
        /// a <see cref="IProcessModel"/> of type <see cref="PetriNet.PetriNet"/>.
        /// </summary>
        public IProcessModel Convert(IProcessModel processModel) {
            var processTree = processModel as ProcessTree.ProcessTree;
            if(processTree == null) {
                throw new ArgumentException("unsupported type " +
                    processModel.GetType().ToString(), "processModel");
            }
            // Fresh sets on each call, so nodes from an earlier conversion are not carried into
            // this net.
            Places=new HashSet<Place>();
            Transitions = new HashSet<Transition>();

            // The start place feeds the root fragment's entry and its exit feeds the end place, so
            // a token in the start place runs the whole tree.
            var newNet = ConvertRec(processTree.RootNode);

            var petriNet = new PetriNet.PetriNet();

            var i = new Place();
            var p = new Place();
            Places.Add(i);
            Places.Add(p);
            PetriNet.PetriNet.LinkNodes(i, newNet.Item1);
            PetriNet.PetriNet.LinkNodes(newNet.Item2, p);

            petriNet.AddTransitions(Transitions);
            petriNet.AddPlaces(Places);

            petriNet.StartPlace = i;
            petriNet.EndPlace = p;
            return petriNet;
        }

        /// <summary>
        /// Children are converted first, in order, and their (entry, exit) pairs go to the helper
        /// for this node's type; a leaf has no children, so its list stays empty. Any other node
        /// type throws.
        /// </summary>
        private Tuple<Transition, Transition> ConvertRec(IProcessTreeNode node) {
            var subnets = new List<Tuple<Transition, Transition>>();
            foreach(var child in node.Children) {
                subnets.Add(ConvertRec(child));
            }
            if(node is SequenceNode) {
                return ConvertSequenceNode(node as SequenceNode, subnets);
            }
            if(node is ExclusiveChoiceNode) {
                return ConvertExclusiveChoiceNode(node as ExclusiveChoiceNode, subnets);
            }
            if(node is ParallelNode) {
                return ConvertParallelNode(node as ParallelNode, subnets);
            }
            if(node is LoopNode) {
                return ConvertLoopNode(node as LoopNode, subnets);
            }
            if(node is LeafNode) {
                return ConvertLeafNode(node as LeafNode);
            }
            throw new Exception("unexpected node type in process tree: " + node.GetType().ToString());
        }

        /// <summary>
        /// One place after s feeds every child's entry, so its single token lets only one child
        /// start; every child's exit leads into one place before f. For children a and b: s -&gt; p
        /// -&gt; a or b -&gt; i -&gt; f.
        /// </summary>
        private Tuple<Transition, Transition> ConvertExclusiveChoiceNode(
            ExclusiveChoiceNode exclusiveChoiceNode, List<Tuple<Transition, Transition>> subnets) {
            var s = new Transition(CreateSilentTransitionId());
            var f = new Transition(CreateSilentTransitionId());
            var p = new Place();
            var i = new Place();
            Transitions.Add(s);
            Transitions.Add(f);
            Places.Add(p);
            Places.Add(i);
            PetriNet.PetriNet.LinkNodes(s, p);
            PetriNet.PetriNet.LinkNodes(i, f);
            foreach(var subnet in subnets) {
                PetriNet.PetriNet.LinkNodes(p, subnet.Item1);
                PetriNet.PetriNet.LinkNodes(subnet.Item2, i);
            }
            return new Tuple<Transition, Transition>(s, f);
        }

        /// <summary>
        /// Each child gets its own pair of places, so s puts a token before every child and f fires
        /// only once every child has put a token in its own place; the children run interleaved.
        /// </summary>
        private Tuple<Transition, Transition> ConvertParallelNode(
            ParallelNode parallelNode, List<Tuple<Transition, Transition>> subnets) {
            var s = new Transition(CreateSilentTransitionId());
            var f = new Transition(CreateSilentTransitionId());
            Transitions.Add(s);
            Transitions.Add(f);
            foreach(var subnet in subnets) {
                var p = new Place();
                var i = new Place();
                Places.Add(p);
                Places.Add(i);
                PetriNet.PetriNet.LinkNodes(s, p);
                PetriNet.PetriNet.LinkNodes(i, f);
                PetriNet.PetriNet.LinkNodes(p, subnet.Item1);
                PetriNet.PetriNet.LinkNodes(subnet.Item2, i);
            }
            return new Tuple<Transition, Transition>(s, f);
        }

        /// <summary>
        /// The first child is the body: s -&gt; p -&gt; body -&gt; i, and f leaves from i. Every
        /// further child runs from i back into p, so the body runs again after it. With children a
        /// and b, traces are a, aba, ababa and so on. Needs at least one child, else subnets[0]
        /// throws.
        /// </summary>
        private Tuple<Transition, Transition> ConvertLoopNode(
            LoopNode loopNode, List<Tuple<Transition, Transition>> subnets) {
            var s = new Transition(CreateSilentTransitionId());
            var f = new Transition(CreateSilentTransitionId());
            var i = new Place();
            var p = new Place();
            Transitions.Add(s);
            Transitions.Add(f);
            Places.Add(i);
            Places.Add(p);
            PetriNet.PetriNet.LinkNodes(s, p);
            PetriNet.PetriNet.LinkNodes(i, f);
            PetriNet.PetriNet.LinkNodes(p, subnets[0].Item1);
            PetriNet.PetriNet.LinkNodes(subnets[0].Item2, i);
            for(int j = 1; j < subnets.Count; j++) {
                PetriNet.PetriNet.LinkNodes(i, subnets[j].Item1);
                PetriNet.PetriNet.LinkNodes(subnets[j].Item2, p);
            }
            return new Tuple<Transition, Transition>(s, f);
        }

        /// <summary>
        /// A leaf becomes one transition that is both entry and exit; a null or empty event name
        /// gives a silent transition.
        /// </summary>
        private Tuple<Transition, Transition> ConvertLeafNode(LeafNode leafNode) {
            string name = String.IsNullOrEmpty(leafNode.EventName) ?
                CreateSilentTransitionId() :
                leafNode.EventName;
            var t = new Transition(name);
            Transitions.Add(t);
            return new Tuple<Transition, Transition>(t, t);
        }

        /// <summary>
        /// Chains children with a new place between each exit and the next entry: for a, b, c this
        /// builds a -&gt; p1 -&gt; b -&gt; p2 -&gt; c and returns (a, c). Needs at least one child.
        /// </summary>
        private Tuple<Transition, Transition> ConvertSequenceNode(
            SequenceNode sequenceNode, List<Tuple<Transition, Transition>> subnets) {
            var first = subnets[0].Item1;
            var current = subnets[0].Item2;

            Transitions.Add(first);
            Transitions.Add(current);

            if(subnets.Count>1) {
                for(int i = 1; i < subnets.Count; i++) {
                    var p = new Place();
                    Places.Add(p);
                    PetriNet.PetriNet.LinkNodes(current, p);
                    PetriNet.PetriNet.LinkNodes(p, subnets[i].Item1);
                    current = subnets[i].Item2;
                }
            }
            return new Tuple<Transition, Transition>(first, current);
        }

        /// <summary>
        /// Silent transitions have no name: Transition.IsSilent tests for the empty name, and
        /// conformance checking fires them by that.
        /// </summary>
        private string CreateSilentTransitionId() {
            return String.Empty;
        }

    }
}
