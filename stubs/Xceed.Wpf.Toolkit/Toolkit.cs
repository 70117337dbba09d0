// Stand-in for the Extended WPF Toolkit (Xceed.Wpf.Toolkit), which no package registry serves:
// the message box, colour picker and check list box, with only the members the program uses.
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using Xceed.Wpf.Toolkit.Primitives;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>A message box; hands on to WPF's own.</summary>
    public static class MessageBox
    {
        /// <summary>
        /// Hands the text on to the standard WPF system dialog. The toolkit's own MessageBox shows
        /// a styled window of its own instead.
        /// </summary>
        public static MessageBoxResult Show(string messageText)
        {
            return System.Windows.MessageBox.Show(messageText);
        }

        public static MessageBoxResult Show(string messageText, string caption, MessageBoxButton button)
        {
            return System.Windows.MessageBox.Show(messageText, caption, button);
        }
    }

    /// <summary>Picks one of the named colours, shown as swatches.</summary>
    public class ColorPicker : ComboBox
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register("SelectedColor", typeof(Color?), typeof(ColorPicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((ColorPicker)d).ShowColor((Color?)e.NewValue)));

        public ColorPicker()
        {
            // Offers only the named colours of Brushes, in a plain combo-box list. The toolkit's
            // ColorPicker is a drop-down with standard and available colour palettes and an
            // advanced mode.
            foreach (var property in typeof(Brushes).GetProperties())
                Items.Add(property.GetValue(null));
            var swatch = new FrameworkElementFactory(typeof(Rectangle));
            swatch.SetValue(WidthProperty, 40.0);
            swatch.SetValue(HeightProperty, 14.0);
            swatch.SetBinding(Shape.FillProperty, new Binding());
            ItemTemplate = new DataTemplate { VisualTree = swatch };
            SelectionChanged += (sender, e) =>
            {
                var brush = SelectedItem as SolidColorBrush;
                if (brush != null)
                    SelectedColor = brush.Color;
            };
        }

        public Color? SelectedColor
        {
            get { return (Color?)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        private void ShowColor(Color? color)
        {
            if (color == null)
            {
                SelectedItem = null;
                return;
            }
            var brush = Items.OfType<SolidColorBrush>().FirstOrDefault(item => item.Color == color.Value);
            if (brush == null)
                Items.Add(brush = new SolidColorBrush(color.Value));
            SelectedItem = brush;
        }
    }

    /// <summary>
    /// A list of check boxes, one per item; SelectedMemberPath names the item's property that a
    /// box shows and sets. Each change of a box raises ItemSelectionChanged.
    /// </summary>
    public class CheckListBox : ItemsControl
    {
        /// <summary>
        /// Only SelectedMemberPath is kept here. The toolkit's CheckListBox is a Selector that also
        /// tracks the checked items in SelectedItems.
        /// </summary>
        public static readonly DependencyProperty SelectedMemberPathProperty = DependencyProperty.Register("SelectedMemberPath", typeof(string), typeof(CheckListBox));

        public static readonly RoutedEvent ItemSelectionChangedEvent = EventManager.RegisterRoutedEvent("ItemSelectionChanged", RoutingStrategy.Bubble,
            typeof(ItemSelectionChangedEventHandler), typeof(CheckListBox));

        private bool _isPreparing;

        static CheckListBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CheckListBox), new FrameworkPropertyMetadata(typeof(CheckListBox)));
        }

        public string SelectedMemberPath
        {
            get { return (string)GetValue(SelectedMemberPathProperty); }
            set { SetValue(SelectedMemberPathProperty, value); }
        }

        public event ItemSelectionChangedEventHandler ItemSelectionChanged
        {
            add { AddHandler(ItemSelectionChangedEvent, value); }
            remove { RemoveHandler(ItemSelectionChangedEvent, value); }
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is CheckBox;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            var box = new CheckBox();
            RoutedEventHandler changed = (sender, e) =>
            {
                if (!_isPreparing)
                    RaiseEvent(new ItemSelectionChangedEventArgs(ItemSelectionChangedEvent, this));
            };
            box.Checked += changed;
            box.Unchecked += changed;
            return box;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            _isPreparing = true;
            if (!string.IsNullOrEmpty(SelectedMemberPath))
                BindingOperations.SetBinding(element, ToggleButton.IsCheckedProperty, new Binding(SelectedMemberPath) { Source = item, Mode = BindingMode.TwoWay });
            _isPreparing = false;
        }
    }
}

namespace Xceed.Wpf.Toolkit.Core
{
    public delegate void CancelRoutedEventHandler(object sender, CancelRoutedEventArgs e);

    public class CancelRoutedEventArgs : RoutedEventArgs
    {
        public CancelRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {
        }

        public bool Cancel { get; set; }
    }
}

namespace Xceed.Wpf.Toolkit.Primitives
{
    public delegate void ItemSelectionChangedEventHandler(object sender, ItemSelectionChangedEventArgs e);

    public class ItemSelectionChangedEventArgs : RoutedEventArgs
    {
        public ItemSelectionChangedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {
        }
    }
}
