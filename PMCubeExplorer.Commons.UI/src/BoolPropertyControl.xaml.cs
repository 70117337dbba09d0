/*
 * Exposes a boolean Value and a text Caption as WPF dependency properties on a user control whose
 * layout comes from its markup via InitializeComponent, so both can be bound or styled; Value
 * starts false and Caption empty.
 */
using System.Windows;
using System.Windows.Controls;

namespace PMCubeExplorer.Commons.UI.Controls
{

    /// <summary>
    /// Interaktionslogik für BoolPropertyControl.xaml
    /// </summary>
    public partial class BoolPropertyControl : UserControl
    {
        /// <summary>
        /// The registered name "Value" must match the wrapper property below; bindings and XAML
        /// call SetValue directly and skip the wrapper, so logic added to the wrapper would not run
        /// for them.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value",
            typeof(bool),
            typeof(BoolPropertyControl),
            new PropertyMetadata(false));

        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(
            "Caption",
            typeof(string),
            typeof(BoolPropertyControl),
            new PropertyMetadata(string.Empty));

        public BoolPropertyControl()
        {
            InitializeComponent();
        }

        public bool Value
        {
            get { return (bool)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }
    }
}
