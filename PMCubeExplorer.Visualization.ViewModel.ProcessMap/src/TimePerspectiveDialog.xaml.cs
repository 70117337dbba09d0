/*
 * Shows an edge's duration statistics from a string-keyed dictionary: the constructor fills labels
 * and a chart, and clicking a label copies its text. Each figure is looked up by a Keys constant,
 * so a missing key leaves a blank label instead of failing. Histogram buckets come from
 * Commons.HistogramUtil, which is given the durations and a bucket count of 50. The dialog is its
 * own DataContext and raises PropertyChanged for Points, a step polyline built by the second
 * histogram method.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

using System.Windows.Input;

namespace PMCubeExplorer.Visualization.ViewModel.ProcessMap
{
    /// <summary>
    /// Interaction logic for TimePerspectiveDialog.xaml
    /// </summary>
    public partial class TimePerspectiveDialog:INotifyPropertyChanged
    {

        #region Construction

        public TimePerspectiveDialog( Dictionary<string, object> data )
        {
            InitializeComponent();
            // Makes the dialog's own properties, such as Points, the source for its bindings.
            DataContext = this;

            MeanValueLabel.Content = data.ContainsKey( Keys.MeanDuration ) ? data[Keys.MeanDuration] : string.Empty;
            MedianValueLabel.Content = data.ContainsKey( Keys.MedianDuration ) ? data[Keys.MedianDuration] : string.Empty;
            // Percentile captions fall back to 25 and 75 when no threshold is given, for example
            // "25-percentile duration:".
            LowerPercentileCaptionLabel.Content = string.Format( "{0}-percentile duration:", data.ContainsKey( Keys.LowerPercentileThreshold ) ? data[Keys.LowerPercentileThreshold] : 25 );
            LowerPercentileValueLabel.Content = data.ContainsKey( Keys.LowerPercentileDuration ) ? data[Keys.LowerPercentileDuration] : string.Empty;
            UpperPercentileCaptionLabel.Content = string.Format( "{0}-percentile duration:", data.ContainsKey( Keys.UpperPercentileThreshold ) ? data[Keys.UpperPercentileThreshold] : 75 );
            UpperPercentileValueLabel.Content = data.ContainsKey( Keys.UpperPercentileDuration ) ? data[Keys.UpperPercentileDuration] : string.Empty;
            MinValueLabel.Content = data.ContainsKey( Keys.MinDuration ) ? data[Keys.MinDuration] : string.Empty;
            MaxValueLabel.Content = data.ContainsKey( Keys.MaxDuration ) ? data[Keys.MaxDuration] : string.Empty;
            // The count enumerates the durations; the stored value must be an
            // IEnumerable<TimeSpan> or the cast throws.
            NumberOfValuesLabel.Content = data.ContainsKey( Keys.Durations ) ? ( (IEnumerable<TimeSpan>) data[Keys.Durations] ).Count() : 0;

            CreateHistogram( data );
        }

        private void CreateHistogram2( Dictionary<string, object> data )
        {
            // Unlike CreateHistogram, this indexes the Durations key directly, so the key must be
            // present. A value of another type just skips the polyline.
            var durations =
                data[Keys.Durations] as IEnumerable<TimeSpan>;

            if ( durations != null )
            {
                var upperBounds =
                    Commons.HistogramUtil.CalculateUpperBounds( 50, durations );

                var histogram = Commons.HistogramUtil.CalculateHistogram( durations, upperBounds );

                // The tallest bucket's count becomes the baseline height used to flip the
                // polyline.
                var max = histogram.Max();

                Points = CalculatePoints( histogram, max );
            }
        }

        /// <summary>
        /// Builds a stepped outline in which each bucket is a horizontal run of width 1 at height
        /// max - count, so taller buckets sit higher in y-down coordinates. Baseline points at x =
        /// 0 and x = Count frame the steps. Example: histogram [2,5] with max 5 gives (0,5) (0,3)
        /// (1,3) (1,0) (2,0) (2,5).
        /// </summary>
        static PointCollection CalculatePoints( List<int> histogram, int max )
        {
            var points = new PointCollection();

            points.Add( new Point( 0, max ) );

            for ( int i = 0; i < histogram.Count; i++ )
            {
                points.Add( new Point( i, max - histogram[i] ) );
                points.Add( new Point( i + 1, max - histogram[i] ) );
            }

            points.Add( new Point( histogram.Count, max ) );
            return points;
        }

        private void CreateHistogram( Dictionary<string, object> data )
        {
            // A missing key or a value of another type leaves the chart empty.
            var durations =
                data.ContainsKey( Keys.Durations ) ? data[Keys.Durations] as IEnumerable<TimeSpan> : null;

            if ( durations != null )
            {
                var upperBounds =
                    Commons.HistogramUtil.CalculateUpperBounds( 50, durations );

                var histogram = Commons.HistogramUtil.CalculateHistogram( durations, upperBounds );


                // Bucket i pairs with upperBounds[i], so the bounds list must be at least as long
                // as the histogram.
                for ( int i = 0; i < histogram.Count; i++ )
                {
                    var point = new System.Windows.Forms.DataVisualization.Charting.DataPoint(
                        (i+1), histogram[i] );

                    // The tooltip gives the count and its interval: the first bucket is closed
                    // from zero, "[0, b0]", and later ones are open below, "(b[i-1], b[i]]".
                    point.ToolTip = histogram[i] +
                        (i == 0 ? " [" + TimeSpan.Zero : " (" + upperBounds[i - 1]) +
                        ", " + upperBounds[i] + "]";

                    point.AxisLabel = upperBounds[i].ToString();

                    // The chart must define a series named "series".
                    DurationChart.Series["series"].Points.Add( point );
                }
            }
        }

        #endregion

        #region Properties

        private PointCollection _Points;
        public PointCollection Points
        {
            get { return _Points; }
            set
            {
                _Points = value;
                OnPropertyChanged( "Points" );
            }
        }
        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged( String name )
        {
            // Copying the delegate first keeps the null check and the call on the same handler
            // list, even if a handler unsubscribes in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if ( handler != null )
            {
                handler( this, new PropertyChangedEventArgs( name ) );
            }
        }

        #endregion

        #region Methods

        private void Label_MouseLeftButtonDown( object sender, MouseButtonEventArgs e )
        {
            var label = sender as System.Windows.Controls.Label;
            if ( label != null )
            {
                // Copies the clicked label's displayed value to the clipboard as text.
                System.Windows.Clipboard.SetText( label.Content.ToString() );
            }
        }

        #endregion
    }
}
