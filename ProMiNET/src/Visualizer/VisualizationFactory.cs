using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ProMiNET.Logging;
using ProMiNET.WorkflowAssistance;


namespace ProMiNET.Visualizer
{
    /// <summary>
    /// This abstract class defines the obligatory behavior a visualization has to fulfill to integrate it in the workflow of the ProM-Framework.
    /// </summary>
    public abstract class VisualizationFactory : IRules
    {
        /// <summary>
        /// The set of different visualizers witch are applicable for a certain event log.
        /// </summary>
        protected List<EventLogVisualizer> LogVisualizerSet;

        /// <summary>
        /// The set of different visualizers witch are applicable for a certain analysis result.
        /// </summary>
        protected List<AnalysisResultVisualizer> ResultVisualizerSet;

        /// <summary>
        /// The currently used event log visualizer.
        /// </summary>
        protected EventLogVisualizer CurrentLogVisualizer;

        /// <summary>
        /// The currently used result model visualizer.
        /// </summary>
        protected AnalysisResultVisualizer CurrentResultVisualizer;

        /// <summary>
        /// The <see cref="RuleSet"/> of a workflow assistant which is customized for a certain plugin.
        /// </summary>
        public abstract RuleSet Rules { get; }

        /// <summary>
        /// The constructor of the visualization.
        /// </summary>
        /// <param name="pAssembly">The assembly with all available visualizations instantiated as concrete subclasses.</param>
        protected VisualizationFactory(Assembly pAssembly)
        {
            LogVisualizerSet = new List<EventLogVisualizer>();
            ResultVisualizerSet = new List<AnalysisResultVisualizer>();
            // Every type in the assembly assignable to a visualizer base is created through its
            // public parameterless constructor. An abstract type or one without such a constructor
            // is skipped.
            foreach (Type type in pAssembly.GetTypes())
            {
                if (type.FullName != null && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    if (typeof(EventLogVisualizer).IsAssignableFrom(type))
                    {
                        object logVis = Activator.CreateInstance(type);
                        LogVisualizerSet.Add((EventLogVisualizer)logVis);
                    }
                    // This is not an else branch, so a type deriving from both bases is created
                    // twice and ends up in both lists.
                    if (typeof(AnalysisResultVisualizer).IsAssignableFrom(type))
                    {
                        object resultVis = Activator.CreateInstance(type);
                        ResultVisualizerSet.Add((AnalysisResultVisualizer)resultVis);
                    }
                }
            }

            // The first type in GetTypes order becomes the default; with no match the current
            // visualizer stays null.
            if (LogVisualizerSet.Count > 0)
            {
                CurrentLogVisualizer = LogVisualizerSet[0];
            }

            if (ResultVisualizerSet.Count > 0)
            {
                CurrentResultVisualizer = ResultVisualizerSet[0];
            }
        }

        /// <summary>
        /// Returns the current selected event log visualizer.
        /// </summary>
        public EventLogVisualizer LogVisualizer
        {
            get
            {
                return CurrentLogVisualizer;
            }
        }

        /// <summary>
        /// Returns the current selected result model visualizer.
        /// </summary>
        public AnalysisResultVisualizer ResultVisualizer 
        {
            get
            {
                return CurrentResultVisualizer;
            }
        }

        /// <summary>
        /// Returns a set of all possible event log visualizer.
        /// </summary>
        public IEnumerable<IInformation> FeasibleLogVisualizer
        {
            get
            {
                // A new list is built on each call, so callers cannot change the factory's own
                // sets through it.
                List<IInformation> visualizerSet = new List<IInformation>();
                visualizerSet.AddRange(LogVisualizerSet);
                return visualizerSet;
            }
        }

        /// <summary>
        /// Returns a set of all possible result model visualizer.
        /// </summary>
        public IEnumerable<IInformation> FeasibleModelVisualizer 
        {
            get
            {
                List<IInformation> visualizerSet = new List<IInformation>();
                visualizerSet.AddRange(ResultVisualizerSet);
                return visualizerSet;
            }
        }

        /// <summary>
        /// Changes the current set event log visualizer.
        /// </summary>
        /// <param name="pNewLogVisualizer">The new event log visualizer which should be used.</param>
        /// <returns>True if the change was successful, false otherwise.</returns>
        public bool ChangeLogVisualizer(IInformation pNewLogVisualizer)
        {
            // Visualizers are matched by equal Name and Description, not by reference, so a copy
            // of the same information also selects it. A null argument throws
            // NullReferenceException.
            var matchingVisualizers = LogVisualizerSet.Where(candidate => candidate.Name.Equals(pNewLogVisualizer.Name) && candidate.Description.Equals(pNewLogVisualizer.Description));
            // With no match, this returns false before any warning is logged.
            if (!matchingVisualizers.Any())
            {
                return false;
            }
            var visualizer = matchingVisualizers.First();

            // This branch runs only if the list itself holds a null entry, because an empty match
            // has already returned.
            if (visualizer == null)
            {
                LogUtils.Log(LogLevel.Warn, String.Format("No analysis result exporter with name '{0}' and description '{1}' was found in FileImportFactory!", pNewLogVisualizer.Name, pNewLogVisualizer.Description));
                return false;
            }
            else
            {
                CurrentLogVisualizer = visualizer;
                return true;
            }
        }

        /// <summary>
        /// Changes the current set result model visualizer.
        /// </summary>
        /// <param name="pNewModelVisualizer">The new result model visualizer which should be used.</param>
        /// <returns>True if the change was successful, false otherwise.</returns>
        public bool ChangeModelVisualizer(IInformation pNewModelVisualizer)
        {
            // FirstOrDefault gives null when nothing matches, so the warning below covers every
            // failed lookup. When several match, the first in list order wins.
            var visualizer = ResultVisualizerSet.Where(candidate => candidate.Name.Equals(pNewModelVisualizer.Name) && candidate.Description.Equals(pNewModelVisualizer.Description)).FirstOrDefault();

            if (visualizer == null)
            {
                LogUtils.Log(LogLevel.Warn, String.Format("No analysis result exporter with name '{0}' and description '{1}' was found in FileImportFactory!", pNewModelVisualizer.Name, pNewModelVisualizer.Description));
                return false;
            }
            else
            {
                CurrentResultVisualizer = visualizer;
                return true;
            }
        }

    }

}
