/*
 * Draws a bar whose width and colour follow the Value property, recomputed in the value-change
 * callback.
 */
namespace PMCubeExplorer.MainV3.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// Interaction logic for ProgressControl.xaml
    /// </summary>
    public partial class ProgressControl : UserControl
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty
            .Register("Value", typeof(double), typeof(ProgressControl), new PropertyMetadata(0.0, ValueChangedHandler));

        private static void ValueChangedHandler(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as ProgressControl;
            if (control == null)
            {
                return;
            }

            // Value is used as a fraction of the inner width.
            double value = (double)e.NewValue;
            // Refreshes layout first so ActualWidth is current.
            control.UpdateLayout();
            // Inner width excludes left and right borders; for example ActualWidth 102, borders 1
            // each, Value 0.5 gives 50.
            control.ValueRectangle.Width = (control.ActualWidth - control.ControlBorder.BorderThickness.Left - control.ControlBorder.BorderThickness.Right) * value;
           
            // Red is 2(1-v) and green is 2v: at 0 pure red, at 0.5 red and green both 1, at 1 pure
            // green.
            Color color = Color.FromScRgb(1.0f, 2.0f * (1.0f - (float)value), 2.0f * (float)value, 0.0f);
            control.ValueRectangle.Fill = new SolidColorBrush(color);
        }

        public double Value
        {
            get
            {
                return (double)GetValue(ValueProperty);
            }

            set
            {
                this.SetValue(ValueProperty, value);
            }
        }

        public ProgressControl()
        {
            InitializeComponent();
        }
    }
}
