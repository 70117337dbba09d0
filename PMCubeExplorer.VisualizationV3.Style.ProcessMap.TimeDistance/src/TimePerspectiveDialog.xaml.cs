/*
 * Shows duration statistics in a window. The constructor reads every figure from a dictionary
 * keyed by Keys constants and puts it into labels, with empty text or default percentile numbers
 * where a key is absent. It then buckets the durations into a 50-bucket histogram from
 * HistogramUtil and adds one point per bucket to the DurationChart "series". The Points property
 * raises PropertyChanged for bindings and can hold a step-shaped outline of the same histogram.
 * Clicking a label copies its text to the clipboard.
 */
using PMCubeExplorer.Commons;
using PMCubeExplorer.VisualizationV3.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace PMCubeExplorer.VisualizationV3.Style.ProcessMap.TimeDistance
{
    /// <summary>
    /// Interaction logic for TimePerspectiveDialog.xaml
    /// </summary>
    public partial class TimePerspectiveDialog : Window, INotifyPropertyChanged
    {
        #region Properties

        private PointCollection _Points;
        public PointCollection Points
        {
            get { return _Points; }
            set { _Points = value; OnPropertyChanged("Points"); }
        }

        #endregion

        #region Constructor(s)

        public TimePerspectiveDialog(Dictionary<string, object> data)
        {
            InitializeComponent();

            // Makes this window the binding source, so bindings in its markup resolve against
            // properties such as Points.
            DataContext = this;

            MeanValueLabel.Content = data.ContainsKey(Keys.MeanDuration) ?
               data[Keys.MeanDuration] : string.Empty;

            MedianValueLabel.Content = data.ContainsKey(Keys.MedianDuration) ?
               data[Keys.MedianDuration] : string.Empty;

            // With no threshold in the data the caption falls back to 25, giving "25-percentile
            // duration:"; the upper caption likewise falls back to 75.
            LowerPercentileCaptionLabel.Content = string.Format("{0}-percentile duration:",
               data.ContainsKey(Keys.LowerPercentileThreshold) ? data[Keys.LowerPercentileThreshold] : 25);
            LowerPercentileValueLabel.Content = data.ContainsKey(Keys.LowerPercentileDuration) ?
               data[Keys.LowerPercentileDuration] : string.Empty;

            UpperPercentileCaptionLabel.Content = string.Format("{0}-percentile duration:",
               data.ContainsKey(Keys.UpperPercentileThreshold) ? data[Keys.UpperPercentileThreshold] : 75);
            UpperPercentileValueLabel.Content = data.ContainsKey(Keys.UpperPercentileDuration) ?
               data[Keys.UpperPercentileDuration] : string.Empty;

            MinValueLabel.Content = data.ContainsKey(Keys.MinDuration) ?
               data[Keys.MinDuration] : string.Empty;

            MaxValueLabel.Content = data.ContainsKey(Keys.MaxDuration) ?
               data[Keys.MaxDuration] : string.Empty;

            // Count enumerates the whole duration sequence, and a missing key shows 0.
            NumberOfValuesLabel.Content = data.ContainsKey(Keys.Durations) ? ((IEnumerable<TimeSpan>)data[Keys.Durations]).Count() : 0;

            CreateHistogram(data);

        }

        private void CreateHistogram2(Dictionary<string, object> data)
        {
            var durations = data[Keys.Durations] as IEnumerable<TimeSpan>;

            if (durations != null)
            {
                var upperBounds = HistogramUtil.CalculateUpperBounds(50, durations);

                var histogram = HistogramUtil.CalculateHistogram(durations, upperBounds);

                var maxValue = histogram.Max();

                Points = CalculatePoints(histogram, maxValue);
            }
        }

        /// <summary>
        /// Traces the histogram's bar tops as one stepped outline that starts and ends on the
        /// baseline y = max. Heights are flipped to max - count because screen y grows downward.
        /// For example, [2,5] with max 5 gives (0,5),(0,3),(1,3),(1,0),(2,0),(2,5).
        /// </summary>
        private static PointCollection CalculatePoints(List<int> histogram, int max)
        {
            var points = new PointCollection();

            points.Add(new Point(0, max));
            for (int i = 0; i < histogram.Count; i++)
            {
                points.Add(new Point(i, max - histogram[i]));
                points.Add(new Point(i + 1, max - histogram[i]));
            }
            points.Add(new Point(histogram.Count, max));

            return points;
        }

        private void CreateHistogram(Dictionary<string, object> data)
        {
            // The as-cast yields null for a value of another type as well as for a missing key,
            // and either way the chart is left without points.
            var durations = data.ContainsKey(Keys.Durations) ? data[Keys.Durations] as IEnumerable<TimeSpan> : null;

            if (durations != null)
            {
                var upperBounds = HistogramUtil.CalculateUpperBounds(50, durations);

                var histogram = HistogramUtil.CalculateHistogram(durations, upperBounds);

                for (int i = 0; i < histogram.Count; i++)
                {
                    // X positions run from 1 to the bucket count, so the first bucket is not
                    // placed at zero.
                    var dataPoint = new System.Windows.Forms.DataVisualization.Charting.DataPoint(i + 1, histogram[i]);
                    // The first bucket is shown closed from zero, "[0, b0]", and later ones
                    // half-open, "(b[i-1], b[i]]". For example, 3 values in bucket 1 with bounds
                    // 10s and 20s read "3 (00:00:10, 00:00:20]".
                    dataPoint.ToolTip = histogram[i] + (i == 0 ? " [" + TimeSpan.Zero : " (" + upperBounds[i - 1]) + ", " + upperBounds[i] + "]";
                    // Each bar's axis label is its bucket's upper bound.
                    dataPoint.AxisLabel = upperBounds[i].ToString();
                    DurationChart.Series["series"].Points.Add(dataPoint);
                }
            }
        }
        #endregion

        #region INotifyPropertyChanged Member

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // A local copy keeps a handler removed after the null check from being called as null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion
        #region UI Event Handler(s)

        private void Label_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Label la = sender as Label;
            if (la != null)
            {
                // Copies the label's displayed value, such as the mean duration, as plain text.
                Clipboard.SetText(la.Content.ToString());
            }
        }

        #endregion


    }
}
