/*
 * Shows one group of process models as a collapsible list whose header carries the caller's label
 * and the member count, for example "Cluster 0 (3)".
 */
using PMCubeExplorer.ProcessModel;
using System.Collections.Generic;
using System.Windows.Controls;

namespace PMCubeExplorer.Consolidation.ClusteringConsolidation
{
    /// <summary>
    /// Interaction logic for ClusterControl.xaml
    /// </summary>
    public partial class ClusterControl : UserControl
    {
        public ClusterControl(string header, List<IProcessModel> cluster)
        {
            InitializeComponent();
            ClusterExpander.Header = header + " (" + cluster.Count + ")";
            ClusterListView.ItemsSource = cluster;
        }
    }
}
