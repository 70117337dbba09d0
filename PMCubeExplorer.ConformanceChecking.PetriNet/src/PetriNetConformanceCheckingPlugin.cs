/*
 * Makes token replay available to the plugin host through a MEF export of IPlugin, restricting it
 * to Petri net models, creating a new algorithm object per request and naming the result type that
 * needs serialization.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.ProcessModel.PetriNet;

namespace PMCubeExplorer.ConformanceChecking.PetriNet {
    /// <summary>
    /// Plugin for token-based trace replay.
    /// </summary>
    [Export(typeof (IPlugin))]
    public class PetriNetConformanceCheckingPlugin : IConformanceCheckingPlugin {
        public string Name {
            get { return "Token replay"; }
        }

        public Type ProcessModelType {
            get { return typeof (PMCubeExplorer.ProcessModel.PetriNet.PetriNet); }
        }

        /// <summary>
        /// A new instance per call keeps runs apart, since the algorithm holds its token counters
        /// in instance fields.
        /// </summary>
        public IConformanceCheckingAlgorithm CreateAlgorithm() {
            return new PetriNetConformanceChecking();
        }

        /// <summary>
        /// Only the data contract result type is listed.
        /// </summary>
        public List<Type> GetSerializationTypes() {
            var types = new List<Type>();
            types.Add(typeof (PetriNetConformanceCheckingResult));
            return types;
        }
    }
}
