/*
 * Hosts undo and redo buttons over a bindable history list. Clicks are raised again as UndoClick
 * and RedoClick events with this control as sender, and ItemsSource and CurrentIndex are
 * dependency properties for binding.
 */
namespace PMCubeExplorer.MainV3.Controls
{
    using System.Collections;
    using System.Windows;
    using System.Windows.Controls;
    using PMCubeExplorer.Commons.UI;

    /// <summary>
    /// Interaction logic for OperationHistoryControl.xaml
    /// </summary>
    public partial class OperationHistoryControl : UserControl
    {
        /// <summary>
        /// Typed as IEnumerable so any collection can be bound; it is null until set.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty
            .Register("ItemsSource", typeof(IEnumerable), typeof(OperationHistoryControl), new PropertyMetadata(null));

        /// <summary>
        /// Starts at 0.
        /// </summary>
        public static readonly DependencyProperty CurrentIndexProperty = DependencyProperty
            .Register("CurrentIndex", typeof(int), typeof(OperationHistoryControl), new PropertyMetadata(0, CurrenIndexChanged));

        public OperationHistoryControl()
        {
            this.InitializeComponent();
        }

        private void MainToolBar_Loaded(object sender, RoutedEventArgs e)
        {
            // Toolbar setup is passed to the shared UiUtil helper.
            UiUtil.ToolBar_Loaded(sender, e);
        }

        private void UndoButton_Click(object sender, RoutedEventArgs e)
        {
            // Raises only when something is subscribed; otherwise the click does nothing.
            if (UndoClick != null)
            {
                // The control, not the inner button, becomes the sender, so listeners see this
                // control.
                this.UndoClick(this, e);
            }
        }

        private void RedoButton_Click(object sender, RoutedEventArgs e)
        {
            if (RedoClick != null)
            {
                this.RedoClick(this, e);
            }
        }

        public event RoutedEventHandler UndoClick;
        public event RoutedEventHandler RedoClick;

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { this.SetValue(ItemsSourceProperty, value); }
        }

        public int CurrentIndex
        {
            get { return (int)GetValue(CurrentIndexProperty); }
            set { this.SetValue(CurrentIndexProperty, value); }
        }

        private static void CurrenIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
