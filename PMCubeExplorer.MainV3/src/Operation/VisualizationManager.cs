using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.Diff;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.ViewModelConverter;
using PMCubeExplorer.VisualizationV3;
using PMCubeExplorer.VisualizationV3.Style;
using PMCubeExplorer.VisualizationV3.ViewModel;
using PMCubeExplorer.GraphModel;

namespace PMCubeExplorer.MainV3.Operation
{
    /// <summary>
    /// Holds the style operations that are active per process model type and builds styled,
    /// laid-out graph view models from process models and from model or log differences.
    /// </summary>
    public class VisualizationManager
    {
        #region Singleton instance
        
        /// <summary>
        /// The singleton instance.
        /// </summary>
        public static VisualizationManager Instance
        {
            get
            {
                // The instance is created by a static field initializer, so the constructor runs
                // on first use of the class and the plugin manager must already have its plugins
                // loaded by then.
                return _Instance;
            }
        }
        
        #endregion
        
        #region Properties
        
        public ObservableCollection<IStyleOperation> Operations { get; private set; }
        
        /// <summary>
        /// Keyed by process model type; the keys are fixed in the constructor, so a type without a
        /// style operation plugin never gets an entry.
        /// </summary>
        private Dictionary<System.Type, List<IStyleOperation>> ActiveOperations { get; set; }
        
        #endregion
        
        #region Events
        
        /// <summary>
        /// Raised whenever the active style operations are added or removed.
        /// </summary>
        public event ActiveStyleOperationsChangedHandler ActiveStyleOperationsChanged;
        
        #endregion
        
        #region Methods
                
        /// <summary>
        /// Creates the class
        /// </summary>
        private VisualizationManager()
        {
            Operations = new ObservableCollection<IStyleOperation>();
            ActiveOperations = new Dictionary<System.Type, List<IStyleOperation>>();
            // Distinct is required because several plugins can share one model type and
            // Dictionary.Add throws on a duplicate key.
            foreach(var type in PluginManager.Instance.GetPlugins<IStyleOperationPlugin>().Select(plugin => plugin.ModelType).Distinct())
            {
                ActiveOperations.Add(type, new List<IStyleOperation>());
            }
            
            // The utility calls back into this instance, so style operations activated elsewhere
            // land in the same per-type lists.
            VisualizationUtil.Instance.RegisterActivateStyleOperationCallback(this.ActivateOp);
            VisualizationUtil.Instance.RegisterDeactivateStyleOperationCallback(this.DeactivateOp);
        }
        
        private void OnActiveStyleOperationsChanged()
        {
            // Copies nothing before the null check, so the handler is read twice; a handler
            // removed on another thread in between would make the call throw.
            if (this.ActiveStyleOperationsChanged != null)
            {
                this.ActiveStyleOperationsChanged();
            }
        }
        
        /// <summary>
        /// Adds a style operation.
        /// </summary>
        /// <param name="op">The style operation that should be added</param>
        [System.Obsolete]
        public void AddOperation(IStyleOperation op)
        {
            Operations.Add(op);
        }
        
        /// <summary>
        /// Applies activated style operations based on the given graph view model.
        /// </summary>
        /// <param name="viewModel">The graph view model with the nodes and edges that should be colored depending on the activated style operations</param>
        private void ApplyStyling(GSViewModel viewModel)
        {
            // Models whose type has no style operation plugin are left unstyled instead of
            // throwing on the missing key.
            if (this.ActiveOperations.ContainsKey(viewModel.OriginalViewModelType))
            {
                // Operations run in activation order, so a later operation can override properties
                // set by an earlier one on the same node or edge.
                foreach(IStyleOperation op in ActiveOperations[viewModel.OriginalViewModelType])
                {
                    op.Style(viewModel);
                }
            }
        }
        
        /// <summary>
        /// Activating replaces every active operation that shares at least one affected property
        /// with the new one, so each property is styled by at most one operation per model type.
        /// </summary>
        public void ActivateOp(System.Type processModelType, IStyleOperation op)
        {
            // Throws KeyNotFoundException when the model type had no style operation plugin at
            // construction time.
            ActiveOperations[processModelType].RemoveAll(activeOp => activeOp.AffectedProperties.Intersect(op.AffectedProperties).Any());
            ActiveOperations[processModelType].Add(op);
            // Listeners are notified even when nothing was replaced, so subscribers should
            // re-style idempotently.
            OnActiveStyleOperationsChanged();
        }
        
        public void DeactivateOp(System.Type processModelType, System.Type opType)
        {
            // Matches on the exact runtime type, so subclasses of the given operation type stay
            // active.
            ActiveOperations[processModelType].RemoveAll(op => op.GetType() == opType);
            OnActiveStyleOperationsChanged();
        }
        
        /// <summary>
        /// Converts the data model to a layout and style independent graph model.
        /// </summary>
        /// <param name="processModel">A process model (e.g. cube with H-Nets or simple H-Net)</param>
        /// <returns>The generated graph view model that can be plugged into the graph view model</returns>
        private GSViewModel CreateViewModel(IProcessModel processModel)
        {
            return new GSViewModel(ProcessModelToTGraph(processModel));
        }
        
        /// <summary>
        /// Convert a specific <see cref="IProcessModel"/> to a <see cref="Graph"/>
        /// </summary>
        /// <param name="model">The <see cref="IProcessModel"/> to transform in a <see cref="Graph"/>.</param>
        /// <returns>The generated <see cref="Graph"/>.</returns>
        private Graph ProcessModelToTGraph(IProcessModel model)
        {
            IViewModelConverterPlugin plugin = PluginManager.Instance.GetPlugins<IViewModelConverterPlugin>().GetPluginByModelType(model.GetType());
            // A fresh node map is passed on each call, so no graph nodes are shared between
            // conversions.
            return plugin.CreateConverterV3().ConvertToGraph(model, new Dictionary<object, TGraphNode>());
        }
        
        /// <summary>
        /// Layout is chosen before styling so that styling works on a view model that already has
        /// its algorithm and parameters.
        /// </summary>
        public GSViewModel CreateVisualization(IProcessModel model)
        {
            GSViewModel viewModel = CreateViewModel(model);
            SetLayoutAlgorithm(model.GetType(), viewModel);
            ApplyStyling(viewModel);
            return viewModel;            
        }
        
        /// <summary>
        /// The layout plugin is looked up by the first model's type, so both models are expected to
        /// be of the same kind.
        /// </summary>
        public GSViewModel CreateModelDiffVisualization(IProcessModel model1, IProcessModel model2, IModelDiffAlgorithm diff)
        {
            Graph tGraph = CreateModelDiff(model1, model2, diff);
            GSViewModel viewModel = new GSViewModel(tGraph);
            SetLayoutAlgorithm(model1.GetType(), viewModel);
            ApplyStyling(viewModel);
            return viewModel;
        }
        
        /// <summary>
        /// Calculates the difference between the two models and returns the changelog from the first to the second process model.
        /// </summary>
        /// <param name="model1">The first process model.</param>
        /// <param name="model2">The second process model.</param>
        /// <returns>The model containing the changes from the first to the second model.</returns>
        private Graph CreateModelDiff(IProcessModel model1, IProcessModel model2, IModelDiffAlgorithm diff)
        {
            var tGraph1 = ProcessModelToTGraph(model1);
            var tGraph2 = ProcessModelToTGraph(model2);
            // Both graphs are converted separately and then compared; the change log goes from the
            // first to the second.
            var differenceMap = diff.Compare(tGraph1, tGraph2);
            return diff.ApplyChangeLog(tGraph1, tGraph2, differenceMap);
        }
        
        internal GSViewModel CreateLogDiffVisualization(LogMetrics logMetrics1, LogMetrics logMetrics2, ILogDiffAlgorithm diff)
        {
            // The log diff yields a process model that then passes through the normal conversion,
            // layout and styling path.
            var model = diff.Compare(logMetrics1.SimpleEventLog, logMetrics2.SimpleEventLog);
            return CreateVisualization(model);
        }
        
        /// <summary>
        /// Styles are reset on every node and edge first so that operations deactivated since the
        /// last run leave no trace.
        /// </summary>
        public void UpdateStyle(GSViewModel viewModel)
        {
            foreach(var node in viewModel.Nodes)
            {
                node.ResetStyle();
            }
            
            foreach(var edge in viewModel.Edges)
            {
                edge.ResetStyle();
            }
            
            ApplyStyling(viewModel);
        }
        
        /// <summary>
        /// Based on the process model type and the cell count of the view model the layout algorithm is set in the view model.
        /// </summary>
        /// <param name="modelType">The type of the process model.</param>
        private void SetLayoutAlgorithm(System.Type modelType, GSViewModel viewModel)
        {
            // get View Model converter
            IViewModelPlugin plugin = PluginManager.Instance.GetPlugins<IViewModelPlugin>().GetPluginByProcessModelType(modelType);
            
            // Without a view model plugin for the type, the view model keeps whatever layout
            // algorithm and parameters it already had.
            if (plugin != null)
            {
                // The algorithm is picked from the vertex count, and the parameters must then
                // match that chosen algorithm.
                viewModel.LayoutAlgorithmType = plugin.GetAlgorithmType(viewModel.Graph.VertexCount);
                viewModel.LayoutParameters = plugin.GetLayoutParameters(viewModel.LayoutAlgorithmType);
            }
        }
        
        private int GetCellCount()
        {
            return 1;
        }
        
         /// <summary>
         /// Returns false instead of throwing for a model type that has no entry.
         /// </summary>
         internal bool IsOpActive(System.Type processModelType, System.Type opType)
        {
            if (ActiveOperations.ContainsKey(processModelType))
            {
                return ActiveOperations[processModelType].Any(op => op.GetType() == opType);
            }
            return false;
        }
        
        #endregion
        
        #region Fields
        
        /// <summary>
        /// The singleton instance.
        /// </summary>
        private static VisualizationManager _Instance = new VisualizationManager(); 
        
        #endregion
    }
}
