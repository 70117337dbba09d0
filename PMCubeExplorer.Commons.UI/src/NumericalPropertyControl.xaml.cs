/*
 * A caption and a double Value exposed as dependency properties for binding. Value binds two-way
 * by default, so an edit reaches the bound source without Mode=TwoWay.
 */
using System.Windows;
using System.Windows.Controls;

namespace PMCubeExplorer.Commons.UI.Controls
{
    /// <summary>
    /// A caption and a text box for a number.
    /// </summary>
    public partial class NumericalPropertyControl : UserControl
    {
        /// <summary>
        /// The default has to be written as 0d: WPF rejects a default whose type differs from the
        /// registered double, and an int 0 would make the registration throw.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value",
            typeof(double),
            typeof(NumericalPropertyControl),
            new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(
            "Caption",
            typeof(string),
            typeof(NumericalPropertyControl),
            new PropertyMetadata(string.Empty));

        public NumericalPropertyControl()
        {
            InitializeComponent();
        }

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }
    }
}
