/*
 * Writes conformance-checking findings into the graph. Each process tree node that has missing or
 * unexpected events and appears in the mapping has its graph node marked as having issues. Text
 * lines are appended to that node under the "ConformanceCheckingResult" key of its Data
 * dictionary.
 */
using PMCubeExplorer.Commons;
using PMCubeExplorer.ConformanceChecking;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.GraphModel;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.ProcessModel.ProcessTree;
using System;
using System.Collections.Generic;

namespace PMCubeExplorer.ViewModelConverter.ProcessTree
{
    class ProcessTreeAnnotater : IAnnotater
    {
        private const String CCResultKey = "ConformanceCheckingResult";

        public void Annotate(Graph graph, IConformanceCheckingResult ccResult, Dictionary<object, TGraphNode> mapping)
        {
            var processTreeCcr = ccResult as ConformanceChecking.ProcessTree.ProcessTreeConformanceCheckingResult;

            // Missing events are written before unexpected events, so a node with both lists them
            // in that order.
            AnnotateNodes(mapping, processTreeCcr.TotalConformance.MissingEvents, "Missing events");
            AnnotateNodes(mapping, processTreeCcr.TotalConformance.UnexpectedEvents, "Unexpected events");
        }

        /// <summary>
        /// Entries absent from the mapping are skipped. The node's Data must be a
        /// Dictionary&lt;string, object&gt;; an existing message list is extended, otherwise a new
        /// one is stored. Each block starts with the description, followed by one line per event
        /// name with its count in brackets.
        /// </summary>
        private static void AnnotateNodes(Dictionary<object, TGraphNode> mapping, Dictionary<IProcessTreeNode, Dictionary<string, int>> data, String dataDescription)
        {
            foreach (var entry in data.Keys)
            {
                if (mapping.ContainsKey(entry))
                {
                    var messages = (((Dictionary<string, object>)mapping[entry].Data).ContainsKey(CCResultKey) ? (((Dictionary<string, object>)mapping[entry].Data)[CCResultKey] as List<string>) : (new List<String>()));

                    mapping[entry].DiffStatus = TGraphNode.DiffStates.WithIssues;

                    messages.Add(dataDescription);
                    foreach (var key in data[entry].Keys)
                    {
                        messages.Add(key + " [" + data[entry][key].ToString() + "]");
                    }

                    ((Dictionary<string, object>)mapping[entry].Data).AddOrUpdate(CCResultKey, (object)messages);

                }
            }
        }
    }
}
