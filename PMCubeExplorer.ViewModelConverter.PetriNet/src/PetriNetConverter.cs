/*
 * Turns a Petri net into a generic graph in which transitions, places and arcs all become nodes.
 * ConvertToGraph first builds node dictionaries for transitions and places and re-types the start
 * place as the source. It then walks each transition's out-places and each place's
 * out-transitions, creating one arc node per link with two edges running through it. The
 * dictionaries, arc set and edge list are instance state replaced on each call, so arcs can only
 * be converted after both dictionaries exist. The graph also carries layout margins taken from the
 * default settings.
 */
using PMCubeExplorer.GraphModel;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.ProcessModel.PetriNet;
using PMCubeExplorer.Visualization.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
namespace PMCubeExplorer.ViewModelConverter.PetriNet
{
    public class PetriNetConverter : IProcessModelConverter
    {
        public static readonly string NODE_TYPE_TRANSITION = "transition";
        public static readonly string NODE_TYPE_PLACE = "place";
        public static readonly string NODE_TYPE_ARC = "arc";
        public static readonly string NODE_TYPE_SOURCE = "source";
        public static readonly string NODE_TYPE_SINK = "sink";
        /// <summary>
        /// This counter is static, so it is shared by all converter instances. Each ConvertToGraph
        /// call resets it to zero.
        /// </summary>
        private static int SilentTransitionCounter { get; set; }

        private Dictionary<Transition, TGraphNode> Transitions { get; set; }
        private Dictionary<Place, TGraphNode> Places { get; set; }
        private HashSet<TGraphNode> Arcs { get; set; }
        /// <summary>
        /// Each arc adds two edges: one from its source node to the arc node, and one from the arc
        /// node to its target node.
        /// </summary>
        private List<Tuple<TGraphNode, TGraphNode>> Edges { get; set; }

        public PetriNetConverter()
        {
        }

        public Graph ConvertToGraph(IProcessModel processModel, Dictionary<object, TGraphNode> mapping)
        {
            // Resetting here numbers silent transitions from 1 within each converted net.
            SilentTransitionCounter = 0;

            var petriNet = (PMCubeExplorer.ProcessModel.PetriNet.PetriNet)processModel;
            Transitions = ConvertTransitions(petriNet.Transitions);
            Places = ConvertPlaces(petriNet.Places);
            Arcs = new HashSet<TGraphNode>();
            Edges = new List<Tuple<TGraphNode, TGraphNode>>();
            // The start place keeps its node in Places, so later lookups and the Graph root still
            // find it, now typed as a source.
            UpdateStartPlace(Places[petriNet.StartPlace]);
            // This step must follow ConvertTransitions and ConvertPlaces, because linking looks up
            // both endpoints in those dictionaries.
            ConvertArcs();

            Dictionary<string, string> graphData = new Dictionary<string, string>();
            graphData[Visualization.ViewModel.Keys.Graph_LayoutMarginX] = Visualization.ViewModel.PetriNet.Properties.PetriNet.Default.LayoutMarginX.ToString();
            graphData[Visualization.ViewModel.Keys.Graph_LayoutMarginY] = Visualization.ViewModel.PetriNet.Properties.PetriNet.Default.LayoutMarginY.ToString();
            

            // The nodes are listed as transitions, then places, then arcs. Union also removes
            // repeated node objects.
            return new Graph(processModel.Label, Transitions.Values.Union(Places.Values).Union(Arcs).ToList(), Edges, Places[petriNet.StartPlace], processModel.GetType()) { Data = graphData};
        }

        private Dictionary<Transition, TGraphNode> ConvertTransitions(HashSet<Transition> transitions)
        {
            Dictionary<Transition, TGraphNode> nodes = new Dictionary<Transition, TGraphNode>();
            string id;
            foreach (var transition in transitions)
            {
                // Unnamed transitions get generated ids, so the first two met in a net become
                // "(silent_1)" and "(silent_2)".
                id = string.IsNullOrEmpty(transition.Name) ? CreateSilentTransitionId() : transition.Name;
                nodes.Add(transition, CreateNode(NODE_TYPE_TRANSITION, typeof(Visualization.ViewModel.PetriNet.Transition), id));
            }

            return nodes;
        }

        private Dictionary<Place, TGraphNode> ConvertPlaces(HashSet<Place> places)
        {
            Dictionary<Place, TGraphNode> nodes = new Dictionary<Place, TGraphNode>();
            foreach (var place in places)
            {
                // A place id is built from its neighbouring transition names, so places sharing
                // the same in- and out-transitions get equal ids.
                nodes.Add(place, CreateNode(NODE_TYPE_PLACE, typeof(Visualization.ViewModel.PetriNet.Place), CreatePlaceId(place)));
            }

            return nodes;
        }

        private void ConvertArcs()
        {
            // Each transition-to-place link is created once from the transition side, and each
            // place-to-transition link once from the place side.
            foreach (var transition in Transitions.Keys)
            {
                LinkToOutNodes(transition);
            }
            foreach (var place in Places.Keys)
            {
                LinkToOutNodes(place);
            }
        }

        private void UpdateStartPlace(TGraphNode startNode)
        {
            startNode.RepresentationType = typeof(Visualization.ViewModel.PetriNet.Source);
            startNode.Type = NODE_TYPE_SOURCE;
        }

        private void LinkToOutNodes(Transition transition)
        {
            foreach (var place in transition.OutPlaces)
            {
                LinkNodes(transition, place);
            }
        }

        private void LinkToOutNodes(Place place)
        {
            foreach (var transition in place.OutTransitions)
            {
                LinkNodes(place, transition);
            }
        }

        private void LinkNodes(Transition from, Place to)
        {
            string arcId = CreateArcId(Transitions[from].Identifier, Places[to].Identifier);
            // Arc nodes have no representation type. They are flagged as edges but still stored as
            // nodes between their endpoints.
            var arc = CreateNode(NODE_TYPE_ARC, null, arcId);
            arc.IsEdge = true;
            Arcs.Add(arc);
            Edges.Add(new Tuple<TGraphNode, TGraphNode>(Transitions[from], arc));
            Edges.Add(new Tuple<TGraphNode, TGraphNode>(arc, Places[to]));
        }

        private void LinkNodes(Place from, Transition to)
        {
            string arcId = CreateArcId(Places[from].Identifier, Transitions[to].Identifier);
            var arc = CreateNode(NODE_TYPE_ARC, null, arcId);
            arc.IsEdge = true;
            Arcs.Add(arc);
            Edges.Add(new Tuple<TGraphNode, TGraphNode>(Places[from], arc));
            Edges.Add(new Tuple<TGraphNode, TGraphNode>(arc, Transitions[to]));
        }

        private string CreateSilentTransitionId()
        {
            SilentTransitionCounter++;
            return "(silent_" + SilentTransitionCounter + ")";
        }

        private string CreatePlaceId(Place place)
        {
            StringBuilder sb = new StringBuilder();
            // For a place with in-transitions A and B and out-transition C, the id is "(A&B)(C)".
            // Names are read directly, so an unnamed transition contributes an empty segment here.
            sb.Append("(").Append(String.Join("&", place.InTransitions.Select(x => x.Name))).Append(")");
            sb.Append("(").Append(String.Join("&", place.OutTransitions.Select(x => x.Name))).Append(")");
            return sb.ToString();
        }

        private TGraphNode CreateNode(string nodeType, Type representationType, string nodeId)
        {
            return new TGraphNode(nodeId, nodeType) { RepresentationType = representationType };
        }

        private string CreateArcId(string from, string to)
        {
            // For example, ids "A" and "(A)(B)" give "A-->(A)(B)".
            return from + "-->" + to;
        }
    }
}
