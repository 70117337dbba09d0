/*
 * Shows statistics for a log. When the control loads, it lists all ILogStatisticsPlugin plug-ins.
 * Picking one computes its statistics from the log's SimpleEventLog and shows them in the
 * histogram with that plug-in's axis labels. This works only when the log metrics are a concrete
 * LogMetrics.
 */
using PMCubeExplorer.DataSelection.Statistics;
using System.Windows;
using System.Windows.Controls;

namespace PMCubeExplorer.MainV3.Controls.Documents {
  /// <summary>
  /// Interaction logic for LogStatisticsDocument.xaml
  /// </summary>
  public partial class LogStatisticsDocument : UserControl {
    public LogStatisticsDocument(DataSelection.ILogMetrics logMetrics) {
      InitializeComponent();

      this.LogMetrics = logMetrics;      
    }

    private DataSelection.ILogMetrics LogMetrics { get; set; }
    
    private void UserControl_Loaded_1(object sender, RoutedEventArgs e) {
      PluginListBox.ItemsSource = Commons.Plugin.PluginManager.Instance.GetPlugins<ILogStatisticsPlugin>();
    }

    private void PluginListBox_SelectionChanged(object sender, SelectionChangedEventArgs e) {
      var selectedItem = PluginListBox.SelectedItem as ILogStatisticsPlugin;
      if (selectedItem != null) {
        // Only the concrete LogMetrics exposes SimpleEventLog; for other ILogMetrics
        // implementations the histogram is left unchanged.
        if (LogMetrics is DataSelection.LogMetrics) {
          // A new plug-in instance is created on every selection, and its statistics replace
          // whatever the histogram showed before.
          var statistics = selectedItem.CreateInstance().CreateStatistics(((DataSelection.LogMetrics)LogMetrics).SimpleEventLog);          
          this.HistogramControl.Distribution = statistics;
          this.HistogramControl.LabelAxisX = selectedItem.LabelAxisX;
          this.HistogramControl.LabelAxisY = selectedItem.LabelAxisY;
          this.HistogramControl.Visibility = System.Windows.Visibility.Visible;
        }        
      }
    }
  }
}
