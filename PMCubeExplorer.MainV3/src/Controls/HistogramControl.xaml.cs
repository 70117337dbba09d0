using System;
using System.Windows;
using System.Windows.Forms.DataVisualization.Charting;
using System.Collections.Generic;

namespace PMCubeExplorer.MainV3.Controls
{
    /// <summary>
    /// Interaction logic for HistogramControl.xaml
    /// </summary>
    public partial class HistogramControl
    {
        /// <summary>
        /// Dependency property for x axis label.
        /// </summary>
        public static readonly DependencyProperty LabelAxisXProperty = DependencyProperty.Register("LabelAxisX", typeof(string),
            typeof(HistogramControl), new PropertyMetadata(string.Empty, new PropertyChangedCallback(LabelAxisXChanged)));

        /// <summary>
        /// Dependency property for y axis label.
        /// </summary>
        public static readonly DependencyProperty LabelAxisYProperty = DependencyProperty.Register("LabelAxisY", typeof(string),
            typeof(HistogramControl), new PropertyMetadata(string.Empty, new PropertyChangedCallback(LabelAxisYChanged)));

        /// <summary>
        /// Dependency preperty for show axis label.
        /// </summary>
        public static readonly DependencyProperty IsShowAxisLabelProperty = DependencyProperty.Register("IsShowAxisLabel", typeof(bool),
            typeof(HistogramControl), new PropertyMetadata(false));

        /// <summary>
        /// Dependency property for distribution data.
        /// </summary>
        public static readonly DependencyProperty DistributionProperty = DependencyProperty.Register("Distribution", typeof(List<Tuple<object, int>>),
            typeof(HistogramControl), new PropertyMetadata(null, new PropertyChangedCallback(DistributionChanged)));
        public HistogramControl()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Get or set x axis label.
        /// </summary>
        public string LabelAxisX
        {
            get { return (string)GetValue(LabelAxisXProperty); }
            set { SetValue(LabelAxisXProperty, value); }
        }

        /// <summary>
        /// X label change callback.
        /// </summary>
        /// <param name="d">Dependecy object sender.</param>
        /// <param name="e">Changed event parameter.</param>
        private static void LabelAxisXChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as HistogramControl;
            var value = e.NewValue as string;
            if (d != null && value != null)
            {
                control.DistributionChart.ChartAreas[0].AxisX.Title = value;
            }
        }

        /// <summary>
        /// Get or set y axis label.
        /// </summary>
        public string LabelAxisY
        {
            get { return (string)GetValue(LabelAxisYProperty); }
            set { SetValue(LabelAxisYProperty, value); }
        }

        /// <summary>
        /// Y label change callback.
        /// </summary>
        /// <param name="d">Dependecy object sender.</param>
        /// <param name="e">Changed event parameter.</param>
        private static void LabelAxisYChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as HistogramControl;
            var value = e.NewValue as string;
            if (d != null && value != null)
            {
                control.DistributionChart.ChartAreas[0].AxisY.Title = value;
            }
        }

        /// <summary>
        /// Get or set show axis label property.
        /// </summary>
        public bool IsShowAxisLabel
        {
            get { return (bool)GetValue(IsShowAxisLabelProperty); }
            set { SetValue(IsShowAxisLabelProperty, value); }
        }

        /// <summary>
        /// Get or set disribution data property.
        /// </summary>
        public List<Tuple<object, int>> Distribution
        {
            get { return (List<Tuple<object, int>>)GetValue(DistributionProperty); }
            set { SetValue(DistributionProperty, value); }
        }

        /// <summary>
        /// Histogram value callback for changed.
        /// </summary>
        /// <param name="d">Dependency object value.</param>
        /// <param name="e">Dependency property change event argument.</param>
        private static void DistributionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Data
            var control = d as HistogramControl;
            // A null Distribution, or one of another type, leaves the previous points on the
            // chart.
            var data = e.NewValue as List<Tuple<object, int>>;
            if (data != null && control != null)
            {
                // Create points
                var points = control.DistributionChart.Series["series"].Points;
                // Cleared first so a new distribution replaces the old bars instead of being
                // appended to them.
                points.Clear();
                for (var i = 0; i < data.Count; i++)
                {
                    // An int category is used as its own x position; any other category is placed
                    // by its index in the list. For example, [(10, 5)] puts a bar of height 5 at x
                    // = 10, while [("a", 5), ("b", 3)] puts bars at x = 0 and x = 1.
                    var xValue = data[i].Item1 is int ? (int)data[i].Item1 : i;
                    // The tooltip shows the count for the bar, not its category.
                    var point = new DataPoint(xValue, data[i].Item2) { ToolTip = data[i].Item2.ToString() };
                    // IsShowAxisLabel is read only here, so it must be set before Distribution.
                    // Changing it later does not relabel existing points.
                    if ((bool)d.GetValue(IsShowAxisLabelProperty))
                    {
                        // The category text replaces the numeric tick label under each bar.
                        point.AxisLabel = data[i].Item1.ToString();
                    }
                    points.Add(point);
                }
            }
        }
    }
}
