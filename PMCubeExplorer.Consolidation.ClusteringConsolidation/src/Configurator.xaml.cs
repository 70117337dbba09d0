/*
 * Lets the user tune a clustering consolidation and view its latest outcome. The constructor binds
 * the minimum-points and eps sliders and text boxes to one settings object and registers
 * SetClusteringResult as that object's callback. Each radio button handler writes its
 * ClusteringMode into the same object. A published result is kept and enables the button whose
 * click opens a modal ClusterInfoDialog on it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.DataSelection;

namespace PMCubeExplorer.Consolidation.ClusteringConsolidation
{
    public partial class Configurator : UserControl, IConsolidationConfigurator
    {
        // is set when consolidation process starts
        private List<Cell> _Selection = null;
        private ClusteringResult _LastResult = null;
        private ClusteringConsolidationSettings _Settings = new ClusteringConsolidationSettings();

        public Configurator()
        {
            InitializeComponent();
            MinPointsSlider.DataContext = _Settings;
            MinPointsTextBox.DataContext = _Settings;
            EpsSlider.DataContext = _Settings;
            EpsTextBox.DataContext = _Settings;
            // Results published through the settings object's callback are stored here and unlock
            // the show button.
            _Settings.Callback = SetClusteringResult;
        }

        public AbstractConsolidationSettings Settings
        {
            get { return _Settings; }
            // The as-cast yields null for any settings object that is not a
            // ClusteringConsolidationSettings, so the stored settings then become null.
            set { this._Settings = value as ClusteringConsolidationSettings; }
        }
        
        public void Reset()
        { }

        /// <summary>
        /// list of cells which should be unionized
        /// </summary>
        public List<Cell> Selection
        {
            get { return _Selection; }
            set { _Selection = value; }
        }
        

        #region Settings is updated when radio button is selected
        private void ClustersOnlyRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            _Settings.Result = ClusteringMode.ClusterRepresentativesOnly;
        }

        private void ClustersAndOutliersRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            _Settings.Result = ClusteringMode.ClusterRepresentativesAndOutliers;
        }

        private void OutliersOnlyRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            _Settings.Result = ClusteringMode.OutliersOnly;
        }
        #endregion

        internal void SetClusteringResult(ClusteringResult result)
        {
            _LastResult = result;
            ShowLastResultButton.IsEnabled = true;
        }

        private void ShowLastResultButton_Click(object sender, RoutedEventArgs e)
        {
            // Only the latest result is shown, because each newly published result replaces the
            // previous one.
            if (_LastResult != null)
            {
                // open cluster area dialog
                ClusterInfoDialog clusterInfoDialog = new ClusterInfoDialog(_LastResult);
                clusterInfoDialog.ShowDialog();
            }
        }
    }
}
