/*
 * Exposes process tree conformance checking as an MEF-exported IPlugin: it names the plugin,
 * states that it applies to ProcessTree models, creates a new ProcessTreeConformanceChecking per
 * request and lists the result type for serialization.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using PMCubeExplorer.Commons.Plugin;



namespace PMCubeExplorer.ConformanceChecking.ProcessTree
{
    [Export(typeof(IPlugin))]
    public class ProcessTreeConformanceCheckingPlugin : IConformanceCheckingPlugin
    {
        public string Name
        {
            get { return "Process tree conformance checking"; }
        }

        public Type ProcessModelType
        {
            get { return typeof(PMCubeExplorer.ProcessModel.ProcessTree.ProcessTree); }
        }

        public IConformanceCheckingAlgorithm CreateAlgorithm()
        {
            return new ProcessTreeConformanceChecking();
        }

        public List<Type> GetSerializationTypes()
        {
            return new List<Type>()
            {
                typeof (ProcessTreeConformanceCheckingResult)
            };
        }
    }
}
