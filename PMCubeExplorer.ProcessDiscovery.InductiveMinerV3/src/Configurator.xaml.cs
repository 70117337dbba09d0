/*
 * Binds an inductive-miner settings object to the configurator's threshold, filter and Petri-net
 * controls, and exposes that object through the Settings property. The constructor creates default
 * settings and binds them. Assigning Settings replaces the object and rebinds all six controls, so
 * the controls always edit whichever object Settings returns. The two slider handlers push the
 * slider value into the settings when a drag ends.
 */
using System.Windows;
using System.Windows.Controls;
using PMCubeExplorer.Commons;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.DataSelection;

namespace PMCubeExplorer.ProcessDiscovery.InductiveMinerV3
{
    /// <summary>
    /// Interaction logic for Configurator.xaml
    /// </summary>
    public partial class Configurator : UserControl, IMinerConfigurator
    {
        /// <summary>
        /// Backing object that every bound control shares as its DataContext; it is read and
        /// replaced through Settings.
        /// </summary>
        private InductiveMinerSettings InductiveMinerSettings { get; set; }

        public Configurator()
        {
            InitializeComponent();
            InductiveMinerSettings = new InductiveMinerSettings();
            SetDataContext();
        }

        private void SetDataContext()
        {
            InfrequentBehaviorThresholdTextBox.DataContext = InductiveMinerSettings;
            InfrequentBehaviorThresholdSlider.DataContext = InductiveMinerSettings;
            ConvertToPetriNetCheckBox.DataContext = InductiveMinerSettings;
            FilterMinRatioSlider.DataContext = InductiveMinerSettings;
            FilterMinRatioTextBox.DataContext = InductiveMinerSettings;
            FilterEventLogCheckBox.DataContext = InductiveMinerSettings;
        }

        public AbstractMinerSettings Settings
        {
            get { return InductiveMinerSettings; } 
            set
            {
                // The as cast gives null for a settings object of any other type, and
                // SetDataContext then binds that null to the controls.
                InductiveMinerSettings = value as InductiveMinerSettings;
                SetDataContext();
            }
        }

        //hack to force renewed binding after user input has been accepted
        private void FilterMinRatioSlider_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            var bindingExpression = FilterMinRatioSlider.GetBindingExpression(Slider.ValueProperty);
            bindingExpression.UpdateSource();
        }

        //hack to force renewed binding after user input has been accepted
        private void InfrequentBehaviorThresholdSlider_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            var bindingExpression = InfrequentBehaviorThresholdSlider.GetBindingExpression(Slider.ValueProperty);
            bindingExpression.UpdateSource();
        }
    }
}
