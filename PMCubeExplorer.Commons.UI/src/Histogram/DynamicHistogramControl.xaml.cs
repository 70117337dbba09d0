/*
 * Renders a Histogram on ChartCanvas by throwing away every shape and rebuilding them all in Draw.
 * Three things lead to Draw: a new Histogram value through the property callback, a size change of
 * the control, and any LayoutParams change other than the chart size. Each Draw builds a fresh
 * HistogramLayout, has it compute positions from LayoutParams, then turns its bars, tick markers
 * and axis labels into Rectangles, Lines and TextBlocks. Canvas Y grows downward, so every
 * distance measured from the bottom is subtracted from the chart height.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace PMCubeExplorer.Commons.UI.Controls.Histogram
{
    /// <summary>
    /// Draws a histogram with HistogramLayout: bars, scale markers and axis captions, laid out
    /// again when the histogram, the control's size or its LayoutParams change.
    /// </summary>
    public partial class DynamicHistogramControl : UserControl
    {
        /// <summary>
        /// The callback runs for every new value, null included; with null, Draw only clears the
        /// canvas.
        /// </summary>
        public static readonly DependencyProperty HistogramProperty = DependencyProperty.Register(
            "Histogram",
            typeof(Histogram),
            typeof(DynamicHistogramControl),
            new PropertyMetadata(null, (d, e) => ((DynamicHistogramControl)d).Draw()));

        public DynamicHistogramControl()
        {
            InitializeComponent();
            // The setter is private and nothing here replaces the instance, so this one
            // subscription keeps following every later change.
            LayoutParams = new LayoutParams();
            LayoutParams.PropertyChanged += LayoutParams_PropertyChanged;
        }

        public Histogram Histogram
        {
            get { return (Histogram)GetValue(HistogramProperty); }
            set { SetValue(HistogramProperty, value); }
        }

        public LayoutParams LayoutParams { get; private set; }

        private void LayoutParams_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The chart size follows the control; setting it here must not draw twice.
            if (e.PropertyName != "ChartWidth" && e.PropertyName != "ChartHeight")
                Draw();
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // HistogramLayout reads the chart size from LayoutParams, so the actual size has to be
            // stored before Draw runs.
            LayoutParams.ChartWidth = ActualWidth;
            LayoutParams.ChartHeight = ActualHeight;
            Draw();
        }

        private void Draw()
        {
            // Clearing comes before the empty check, so shapes from an earlier histogram vanish
            // even when nothing new is drawn.
            ChartCanvas.Children.Clear();
            // An empty histogram has nothing to scale the axes by.
            if (Histogram == null || Histogram.Count == 0)
                return;

            // A new layout for each draw; no positions carry over from the previous one.
            var layout = new HistogramLayout(Histogram);
            layout.UpdateLayout(LayoutParams);
            var height = LayoutParams.ChartHeight;

            foreach (var bar in layout.Bars)
            {
                var rectangle = new Rectangle
                {
                    Width = bar.Width,
                    Height = bar.Height,
                    Fill = Brushes.SteelBlue,
                    Stroke = Brushes.White,
                    ToolTip = string.Format("{0}: {1}", bar.Bin.Label, bar.Bin.AbsoluteFrequency)
                };
                Canvas.SetLeft(rectangle, bar.DistanceLeft);
                // Top edge = height − bottom margin − bar height. With the defaults, height 300
                // and margin 50, a bar 80 high gets top 170, so its lower edge sits at 250, the
                // same baseline for every bar.
                Canvas.SetTop(rectangle, height - LayoutParams.CanvasMarginBottom - bar.Height);
                ChartCanvas.Children.Add(rectangle);
            }

            foreach (var marker in layout.ScaleMarkersX)
                AddMarker(marker, height, LayoutParams.ScaleMarkerLabelWidthX);
            foreach (var marker in layout.ScaleMarkersY)
                AddMarker(marker, height, LayoutParams.ScaleMarkerLabelWidthY);

            // The X caption's left offset is counted from the left margin, and its top places the
            // label's lower edge FromBottom above the chart's bottom.
            if (LayoutParams.ShowAxisCaptionX && layout.AxisLabelX != null)
                AddText(layout.AxisLabelX.Caption, LayoutParams.CanvasMarginLeft + layout.AxisLabelX.FromLeft,
                    height - layout.AxisLabelX.FromBottom - LayoutParams.AxisCaptionLabelHeight, double.NaN, 0);
            // The Y caption is turned upright with a −90° rotation; its top leaves out the caption
            // label height that the X caption subtracts.
            if (LayoutParams.ShowAxisCaptionY && layout.AxisLabelY != null)
                AddText(layout.AxisLabelY.Caption, layout.AxisLabelY.FromLeft,
                    height - LayoutParams.CanvasMarginBottom - layout.AxisLabelY.FromBottom, double.NaN, -90);
        }

        private void AddMarker(ScaleMarker marker, double height, double labelWidth)
        {
            // Marker Y values are added to the height. With height 300 and PositionY1 = −50, the
            // line starts at canvas Y 250.
            ChartCanvas.Children.Add(new Line
            {
                X1 = marker.PositionX1,
                X2 = marker.PositionX2,
                Y1 = height + marker.PositionY1,
                Y2 = height + marker.PositionY2,
                Stroke = Brushes.Black
            });
            // The fixed label width lets the centered text sit in the middle of a box of that
            // width. With height 300, LabelFromBottom 40 and label height 15, the top is 245.
            AddText(marker.Label, marker.LabelFromLeft, height - marker.LabelFromBottom - LayoutParams.ScaleMarkerLabelHeight, labelWidth, 0);
        }

        private void AddText(string text, double left, double top, double width, double angle)
        {
            // Captions pass double.NaN, which leaves the TextBlock width automatic, so it sizes to
            // its text; centering matters only for the fixed-width marker labels.
            var textBlock = new TextBlock { Text = text, Width = width, TextAlignment = TextAlignment.Center };
            if (angle != 0)
                textBlock.LayoutTransform = new RotateTransform(angle);
            Canvas.SetLeft(textBlock, left);
            Canvas.SetTop(textBlock, top);
            ChartCanvas.Children.Add(textBlock);
        }
    }
}
