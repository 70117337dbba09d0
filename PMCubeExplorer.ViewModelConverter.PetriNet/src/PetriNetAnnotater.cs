/*
 * Copies token deviations from a Petri net conformance-checking result onto the graph nodes of
 * places. Annotate passes the missing-token and then the remaining-token markings to
 * AnnotateNodes. AnnotateNodes adds a labelled count to each mapped place whose count is positive.
 */
using PMCubeExplorer.ConformanceChecking.PetriNet;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.GraphModel;
using PMCubeExplorer.ProcessModel.PetriNet;
using PMCubeExplorer.ViewModelConverter;
using System.Collections.Generic;

namespace PMCubeExplorer.ViewModelConverter.PetriNet {
    internal class PetriNetAnnotater : IAnnotater {
        public void Annotate(Graph graph, IConformanceCheckingResult ccResult, Dictionary<object, TGraphNode> mapping) {
            var result = ccResult as PetriNetConformanceCheckingResult;
            AnnotateNodes(mapping, result.MissingTokensTotal, "Missing tokens");
            AnnotateNodes(mapping, result.RemainingTokensTotal, "Remaining tokens");
        }

        private void AnnotateNodes(Dictionary<object, TGraphNode> mapping, Marking marking, string dataDescription) {
            foreach (var place in marking.Keys) {
                // For example, a mapped place with a count of 3 gets the entry "Missing tokens" =
                // "3". Places with a count of zero, and places with no graph node in the mapping,
                // are skipped.
                if (marking[place] > 0 && mapping.ContainsKey(place)) {
                    mapping[place].Data.Add(dataDescription, marking[place].ToString());
                }
            }
        }
    }
}
