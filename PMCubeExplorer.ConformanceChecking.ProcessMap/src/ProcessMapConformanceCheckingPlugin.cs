/*
 * Registers the process-map conformance algorithm as a plugin for process maps.
 */
namespace PMCubeExplorer.ConformanceChecking.ProcessMap
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using PMCubeExplorer.Commons.Plugin;

    /// <summary>
    /// Exported as IPlugin so a composition container can find this class.
    /// </summary>
    [Export(typeof(IPlugin))]
    public class ProcessMapConformanceCheckingPlugin : IConformanceCheckingPlugin
    {
        public string Name { get { return "Process map conformance checking"; } }

        /// <summary>
        /// The model type this plugin checks; the algorithm rejects any other type.
        /// </summary>
        public Type ProcessModelType { get { return typeof(ProcessModel.ProcessMap.ProcessMap); } }

        public IConformanceCheckingAlgorithm CreateAlgorithm()
        {
            return new ProcessMapConformanceChecking();
        }

        public List<Type> GetSerializationTypes()
        {
            // The result class, which carries data-contract attributes.
            return new List<Type>() { typeof(ProcessMapConformanceCheckingResult) };
        }
    }
}
