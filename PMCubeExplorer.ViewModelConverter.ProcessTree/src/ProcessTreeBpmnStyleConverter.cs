/*
 * Concrete BPMN-style converter: it maps each gateway and activity kind to its view model class
 * and stores the style's default layout margins as graph settings.
 */
using PMCubeExplorer.GraphModel;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.Visualization.ViewModel;
using PMCubeExplorer.Visualization.ViewModel.ProcessTreeBpmnStyle;
using PMCubeExplorer.Visualization.ViewModel.ProcessTreeBpmnStyle.Properties;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace PMCubeExplorer.ViewModelConverter.ProcessTree
{
    public class ProcessTreeBpmnStyleConverter : AbstractProcessTreeBpmnStyleConverter, IProcessModelConverter
    {
        /// <summary>
        /// The types returned by these overrides become each node's RepresentationType in the base
        /// converter.
        /// </summary>
        protected override Type GetSilentNodeType()
        {
            return typeof(SilentNode);
        }

        protected override Type GetActivityNodeType()
        {
            return typeof(ActivityNode);
        }

        protected override Type GetExclusiveChoiceNodeType()
        {
            return typeof(ExclusiveChoiceNode);
        }

        protected override Type GetParallelNodeType()
        {
            return typeof(ParallelNode);
        }

        /// <summary>
        /// Replaces any existing graph Data with a new dictionary that holds the style's default X
        /// and Y layout margins as strings.
        /// </summary>
        protected override Graph AddSettings(Graph graph)
        {
            var settings = new Dictionary<string, string>();
            settings[Keys.Graph_LayoutMarginX] = ProcessTreeBpmnStyle.Default.LayoutMarginX.ToString();
            settings[Keys.Graph_LayoutMarginY] = ProcessTreeBpmnStyle.Default.LayoutMarginY.ToString();
            graph.Data = settings;
            return graph;
        }
    }
}
