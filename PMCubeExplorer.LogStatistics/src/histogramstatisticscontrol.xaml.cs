/*
 * Shows log statistics as a histogram. Callers either pass a finished Histogram to SetStatistics,
 * or set LogStatistics and LogMetrics and then call CreateStatistics to build one. A bin-count
 * slider is shown only when the statistics object supports a numeric bin count. Moving it changes
 * that count and rebuilds from the same metrics.
 */
using System.Windows;
using System.Windows.Controls;
using PMCubeExplorer.Commons.UI.Controls.Histogram;
using PMCubeExplorer.DataSelection;

namespace PMCubeExplorer.LogStatistics
{
    /// <summary>
    /// Interaktionslogik für HistogramStatisticsControl.xaml
    /// </summary>
    public partial class HistogramStatisticsControl : UserControl, IStatisticsControl
    {

        /// <summary>
        /// Defaults to an empty caption. Each change is copied into the inner histogram control's
        /// X-axis caption.
        /// </summary>
        public static readonly DependencyProperty LabelAxisXProperty =
        DependencyProperty.Register("LabelAxisX", typeof(string),
        typeof(HistogramStatisticsControl), new UIPropertyMetadata(string.Empty, LabelAxisX_Changed));


        public string LabelAxisX
        {
            get { return (string)GetValue(LabelAxisXProperty); }
            set { SetValue(LabelAxisXProperty, value); }
        }

        private static void LabelAxisX_Changed(DependencyObject d,
        DependencyPropertyChangedEventArgs e)
        {
            HistogramStatisticsControl control = d as HistogramStatisticsControl;
            if (control != null)
                control.dynamicHistogramControl.LayoutParams.AxisCaptionX = e.NewValue as string;
        }

        private LogMetrics _LogMetrics;

        public HistogramStatisticsControl()
        {
            InitializeComponent();
        }

        public void SetStatistics(object statistics)
        {
            // Input that is not a Histogram, including null, is ignored, so the previously shown
            // histogram stays.
            Histogram histo = statistics as Histogram;

            if (histo != null)
                dynamicHistogramControl.Histogram = histo;
        }

        // Using a DependencyProperty as the backing store for LogStatistics.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty LogStatisticsProperty =
            DependencyProperty.Register("LogStatistics", typeof(ILogStatistics), typeof(HistogramStatisticsControl), new PropertyMetadata(null, LogStatisticsProperty_Changed));

        public ILogStatistics LogStatistics
        {
            get { return (ILogStatistics)GetValue(LogStatisticsProperty); }
            set { SetValue(LogStatisticsProperty, value); }
        }

        private static void LogStatisticsProperty_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HistogramStatisticsControl obj = d as HistogramStatisticsControl;

            // Hidden rather than Collapsed, so the slider keeps its layout space. It is hidden for
            // null and for non-numeric statistics.
            if (obj != null)
                obj.ClassNumberSlider.Visibility = e.NewValue != null && e.NewValue is INuemricalHistogramStatistics ? Visibility.Visible : Visibility.Hidden;
        }

        public void CreateStatistics()
        {
            // Does nothing until both inputs are set. If the created result is not a Histogram,
            // the `as` cast hands null to the display.
            if (this.LogStatistics != null && this.LogMetrics != null)
            {
                this.dynamicHistogramControl.Histogram = this.LogStatistics.CreateStatisticsNew(this.LogMetrics) as Histogram;
            }
        }

        private void ClassNumberSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The slider's double value is truncated by the int cast, so 7.8 becomes 7 bins.
            if (this.LogStatistics != null && this.LogStatistics is INuemricalHistogramStatistics)
            {
                ((INuemricalHistogramStatistics)this.LogStatistics).NumberOfBins = (int)e.NewValue;
                // The rebuild is skipped silently while LogMetrics is still null.
                CreateStatistics();
            }
        }
        /// <summary>
        /// Setting this does not redraw anything; CreateStatistics must be called afterwards.
        /// </summary>
        public LogMetrics LogMetrics
        {
            get
            {
                return _LogMetrics;
            }
            set { _LogMetrics = value; }
        }
    }
}
