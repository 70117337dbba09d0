using System.Windows;
using System.Windows.Controls;
using PMCubeExplorer.Metadata;

namespace PMCubeExplorer.MainV3.Controls.Olap
{
    /// <summary>
    /// Interaction logic for DimensionLevelControl.xaml
    /// </summary>
    public partial class DimensionLevelControl : UserControl
    {
        /// <summary>
        /// Dependency property for dimension level.
        /// </summary>
        public static readonly DependencyProperty DimensionLevelProperty = DependencyProperty.Register("DimensionLevel", typeof(AbstractDimensionLevel),
            typeof(DimensionLevelControl), new PropertyMetadata(null));
        /// <summary>
        /// Dependency property for caption.
        /// </summary>
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string),
            typeof(DimensionLevelControl), new PropertyMetadata(string.Empty));

        public DimensionLevelControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Get or set dimension level.
        /// </summary>
        public AbstractDimensionLevel DimensionLevel
        {
            // Typed as AbstractDimensionLevel, so any level subtype can be shown.
            get { return (AbstractDimensionLevel)GetValue(DimensionLevelProperty); }
            set { SetValue(DimensionLevelProperty, value); }
        }

        /// <summary>
        /// Get or set caption.
        /// </summary>
        public string Caption
        {
            // Defaults to an empty string rather than null.
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }
    }
}
