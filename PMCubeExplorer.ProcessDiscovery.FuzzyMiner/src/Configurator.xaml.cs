using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;
using PMCubeExplorer.Commons;
using PMCubeExplorer.ProcessDiscovery.FuzzyMiner.Metric;
using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.ProcessDiscovery.FuzzyMiner
{
    /// <summary>
    /// User Control responsible displaying the Configuration options for the Fuzzy Miner

    /// </summary>
    public partial class Configurator : UserControl, IMinerConfigurator
    {

        /// <summary>
        /// Property to get the Fuzzy Miner Settings or to set them

        /// </summary>
        private FuzzyMinerSettings FuzzyMinerSettings
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor for the Fuzzy Miner Configutor

        /// </summary>
        public Configurator()
        {
            // The settings object is created before SetMetrics so the default metrics can be
            // written into it, and SetDataContext runs last so the bindings show those defaults.
            InitializeComponent();
            this.FuzzyMinerSettings = new FuzzyMinerSettings();
            SetMetrics();
            SetDataContext();
        }

        /// <summary>
        /// Method to Fill the ComboBoxes with the available metrics

        /// </summary>
        private void SetMetrics()
        {
            // The item lists are rebuilt on every call, including each time Settings is assigned.
            ActivitySignificanceMetric.ItemsSource = PluginManager.Instance.GetPlugins<IUnarySignificancePlugin>();
            EdgeSignificanceMetric.ItemsSource = PluginManager.Instance.GetPlugins<IBinarySignificancePlugin>();
            EdgeCorrelationMetric.ItemsSource = PluginManager.Instance.GetPlugins<IBinaryCorrelationPlugin>();

            // FuzzyMinerSettings is null when Settings was given a value that is not a
            // FuzzyMinerSettings, so the defaults below are skipped in that case.
            if(this.FuzzyMinerSettings != null)
            {
                // Each metric is reset to the first available plugin. The Settings setter puts back
                // any metric the assigned settings already carried. FirstOrDefault leaves the metric
                // null when no plugin of that kind is loaded.
                this.FuzzyMinerSettings.UnarySignificance = PluginManager.Instance.GetPlugins<IUnarySignificancePlugin>().FirstOrDefault();
                this.FuzzyMinerSettings.BinarySignificance = PluginManager.Instance.GetPlugins<IBinarySignificancePlugin>().FirstOrDefault();
                this.FuzzyMinerSettings.BinaryCorrelation = PluginManager.Instance.GetPlugins<IBinaryCorrelationPlugin>().FirstOrDefault();
            }
        }


        /// <summary>
        /// Propertey to get the MinerSettings
        /// </summary>
        public AbstractMinerSettings Settings
        {
            get
            {
                return this.FuzzyMinerSettings;
            }
            // Assigning settings replaces the whole object, fills any unset metric with the first
            // plugin and rebinds every control to the new instance.
            set
            {
                // The "as" cast yields null for any other AbstractMinerSettings type, so the
                // controls end up bound to nothing and the getter returns null.
                this.FuzzyMinerSettings = value as FuzzyMinerSettings;
                var unary = this.FuzzyMinerSettings != null ? this.FuzzyMinerSettings.UnarySignificance : null;
                var binarySignificance = this.FuzzyMinerSettings != null ? this.FuzzyMinerSettings.BinarySignificance : null;
                var binaryCorrelation = this.FuzzyMinerSettings != null ? this.FuzzyMinerSettings.BinaryCorrelation : null;
                SetMetrics();
                if (unary != null) this.FuzzyMinerSettings.UnarySignificance = unary;
                if (binarySignificance != null) this.FuzzyMinerSettings.BinarySignificance = binarySignificance;
                if (binaryCorrelation != null) this.FuzzyMinerSettings.BinaryCorrelation = binaryCorrelation;
                SetDataContext();

            }
        }

        /// <summary>
        /// set the datacontext for ui controls

        /// </summary>
        private void SetDataContext()
        {
            // Each control gets its own DataContext rather than inheriting one from the
            // UserControl, so a control added to the XAML must also be added here or its binding
            // has no source.
            this.ActivitySignificanceMetric.DataContext = this.FuzzyMinerSettings;
            this.EdgeSignificanceMetric.DataContext = this.FuzzyMinerSettings;
            this.EdgeCorrelationMetric.DataContext = this.FuzzyMinerSettings;
            
            PreserveThresholdTextBox.DataContext = this.FuzzyMinerSettings;
            PreserveThresholdSlider.DataContext = this.FuzzyMinerSettings;
            // The slider and text box of each threshold share one settings object, so a value
            // pushed from either one shows up in the other.
            RatioThresholdSlider.DataContext = this.FuzzyMinerSettings;
            RatioThresholdTextBox.DataContext = this.FuzzyMinerSettings;
            UtilityRatioSlider.DataContext = this.FuzzyMinerSettings;
            UtilityRatioTextBox.DataContext = this.FuzzyMinerSettings;
            EdgeCutoffSlider.DataContext = this.FuzzyMinerSettings;
            EdgeCutoffTextBox.DataContext = this.FuzzyMinerSettings;
            NodeCutoffSlider.DataContext = this.FuzzyMinerSettings;
            NodeCutoffTextBox.DataContext = this.FuzzyMinerSettings;
        }

        /// <summary>
        /// Event for the button to display the popup caught when clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PreserveThresholdInfoButton_Click(object sender, RoutedEventArgs e)
        {
            ShowInfoDialog("Preserve Threshold", "Determines the relative significance that must be exceeded by both conflicting relations to be recognized as a loop of length 2. Low values tend to preserve more length 2 loops than high values.");
        }
        /// <summary>
        /// Event for the button to display the popup caught when clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RatioThresholdInfoButton_Click(object sender, RoutedEventArgs e)
        {
            ShowInfoDialog("Ratio Threshold", "Determines the offset between the relative significance of two conflicting relations that must be exceeded two classify the less significant relation as exception. Low Values tend to classify more relations as exception preserving the more significant relation while high values tend to classify the conflict as concurrency removing both edges.");
        }

        /// <summary>
        /// Event for the button to display the popup caught when clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UtilityRatioInfoButton_Click(object sender, RoutedEventArgs e)
        {
            ShowInfoDialog("Utility Ratio", "Weight for tuning the utility (weighed sum of significance and correlation) of a relation. High values tend to preserve more significant edges while low values tend to preserve more correlated edges.");
        }

        /// <summary>
        /// Event for the button to display the popup caught when clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EdgeCutoffInfoButton_Click(object sender, RoutedEventArgs e)
        {
            ShowInfoDialog("Edge Cutoff","Determines a minimum utility for edges. Only edges with a (normalized) utility exceeding exceeding the edge cutoff will be preserved. High values tend to remove more edges from the model than low values.");
        }

        /// <summary>
        /// Event for the button to display the popup caught when clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NodeCutoffInfoButton_Click(object sender, RoutedEventArgs e)
        {
            ShowInfoDialog("Node Cutoff", "Determines the minimum significance of a node. All nodes with a significance below the threshold will be clustered or removed. Higher values tend to create more abstract models than lower values.");
        }

        /// <summary>
        /// Method to show the dialog
        /// </summary>
        /// <param name="title">Title of the Dialog</param>
        /// <param name="info">Message of the Dialog</param>
        private void ShowInfoDialog(string title, string info)
        {
            // The Xceed toolkit MessageBox is used here, not System.Windows.MessageBox, because
            // both are in scope through the usings.
            Xceed.Wpf.Toolkit.MessageBox.Show(info, title, MessageBoxButton.OK);
        }

        /// <summary>
        /// Event for updating the node cutoff value after changes
        /// </summary>

        private void NodeCutoffSlider_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            // The slider binding uses UpdateSourceTrigger=Explicit, so the settings change only
            // here, once the thumb is released. Dragging does not write a value on every tick.
            var be = NodeCutoffSlider.GetBindingExpression(System.Windows.Controls.Primitives.RangeBase.ValueProperty);
            // GetBindingExpression returns null if the Value binding is removed from the XAML, and
            // this call would then throw.
            be.UpdateSource();
        }

        /// <summary>
        /// Event for updating the edge cutoff value after changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EdgeCutoffSlider_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            // Same as the node cutoff: with the Explicit trigger, the edge cutoff is written only
            // once the drag ends.
            var be = EdgeCutoffSlider.GetBindingExpression(System.Windows.Controls.Primitives.RangeBase.ValueProperty);
            be.UpdateSource();
        }

        /// <summary>
        /// Event for updating the utility ratio value after changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UtilityRatioSlider_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            // With the Explicit trigger, the utility ratio is written once, when the drag ends.
            var be = UtilityRatioSlider.GetBindingExpression(System.Windows.Controls.Primitives.RangeBase.ValueProperty);
            be.UpdateSource();
        }

        /// <summary>
        /// Event for updating the ratio value after changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RatioThresholdSlider_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            // With the Explicit trigger, the ratio threshold is written once, when the drag ends.
            var be = RatioThresholdSlider.GetBindingExpression(System.Windows.Controls.Primitives.RangeBase.ValueProperty);
            be.UpdateSource();
        }

        /// <summary>
        /// Event for updating the preserve value after changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PreserveThresholdSlider_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            // With the Explicit trigger, the preserve threshold is written once, when the drag
            // ends. The slider bounds are 0 to 1, but the text box binding applies no such range.
            var be = PreserveThresholdSlider.GetBindingExpression(System.Windows.Controls.Primitives.RangeBase.ValueProperty);
            be.UpdateSource();
        }
    }
}
