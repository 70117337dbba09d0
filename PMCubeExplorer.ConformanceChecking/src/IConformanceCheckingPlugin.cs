/*
 * Plugin contract: declares the model type it serves, which is used for exact-type lookup, and
 * creates algorithms.
 */
using System;
using System.Collections.Generic;
using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.ConformanceChecking
{
    /// <summary>
    /// interface for conformance checking plugins
    /// </summary>
    public interface IConformanceCheckingPlugin : IPlugin
    {
        Type ProcessModelType { get; }
        /// <summary>
        /// The fitness operations call this once for each grid cell from parallel tasks, so it can
        /// run concurrently.
        /// </summary>
        IConformanceCheckingAlgorithm CreateAlgorithm();

        List<Type> GetSerializationTypes();
    }
}
