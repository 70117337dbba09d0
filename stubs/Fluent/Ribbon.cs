// Stand-in for the Fluent ribbon library (Fluent.Ribbon), which no package registry serves.
// Only the members that the program's main window uses; a plain WPF ribbon: a tab control
// whose tabs hold group boxes of buttons, toggle buttons, drop-down buttons and menu items.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

[assembly: XmlnsDefinition("urn:fluent-ribbon", "Fluent")]
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

namespace Fluent
{
    public enum RibbonControlSize { Small, Large }

    /// <summary>
    /// A plain WPF window in this stub, without the ribbon-aware title bar that Fluent's
    /// RibbonWindow draws.
    /// </summary>
    public class RibbonWindow : Window
    {
    }

    /// <summary>The ribbon: one tab per RibbonTabItem; contextual groups name groups of tabs.</summary>
    public class Ribbon : TabControl
    {
        public ItemCollection Tabs => Items;

        public ObservableCollection<RibbonContextualTabGroup> ContextualGroups { get; } = new ObservableCollection<RibbonContextualTabGroup>();

        public RibbonTabItem SelectedTabItem
        {
            get { return SelectedItem as RibbonTabItem; }
            set { SelectedItem = value; }
        }
    }

    public class RibbonContextualTabGroup : Control
    {
        /// <summary>
        /// A plain CLR property here rather than a dependency property as in Fluent, so XAML cannot
        /// bind to it.
        /// </summary>
        public object Header { get; set; }
    }

    /// <summary>A ribbon tab; its group boxes stand side by side.</summary>
    [ContentProperty("Groups")]
    public class RibbonTabItem : TabItem
    {
        private static readonly ItemsPanelTemplate HorizontalPanel = new ItemsPanelTemplate(CreateHorizontalStackPanel());

        private readonly ItemsControl _groups = new ItemsControl { ItemsPanel = HorizontalPanel };

        public RibbonTabItem()
        {
            Content = _groups;
        }

        public ItemCollection Groups => _groups.Items;

        /// <summary>
        /// A plain property that nothing in this stub reads. Unlike Fluent, the tab is neither
        /// marked nor hidden together with its contextual group.
        /// </summary>
        public RibbonContextualTabGroup Group { get; set; }

        private static FrameworkElementFactory CreateHorizontalStackPanel()
        {
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            return panel;
        }
    }

    /// <summary>A group of ribbon controls with its header below them.</summary>
    public class RibbonGroupBox : HeaderedItemsControl
    {
        static RibbonGroupBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RibbonGroupBox), new FrameworkPropertyMetadata(typeof(RibbonGroupBox)));
        }
    }

    public class Button : System.Windows.Controls.Button
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(object), typeof(Button));
        public static readonly DependencyProperty LargeIconProperty = DependencyProperty.Register("LargeIcon", typeof(object), typeof(Button));
        public static readonly DependencyProperty SizeProperty = DependencyProperty.Register("Size", typeof(RibbonControlSize), typeof(Button));

        static Button()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Button), new FrameworkPropertyMetadata(typeof(Button)));
        }

        public object Header { get { return GetValue(HeaderProperty); } set { SetValue(HeaderProperty, value); } }
        public object LargeIcon { get { return GetValue(LargeIconProperty); } set { SetValue(LargeIconProperty, value); } }
        public RibbonControlSize Size { get { return (RibbonControlSize)GetValue(SizeProperty); } set { SetValue(SizeProperty, value); } }
    }

    public class ToggleButton : System.Windows.Controls.Primitives.ToggleButton
    {
        public static readonly DependencyProperty HeaderProperty = Button.HeaderProperty.AddOwner(typeof(ToggleButton));
        public static readonly DependencyProperty LargeIconProperty = Button.LargeIconProperty.AddOwner(typeof(ToggleButton));
        public static readonly DependencyProperty SizeProperty = Button.SizeProperty.AddOwner(typeof(ToggleButton));

        static ToggleButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ToggleButton), new FrameworkPropertyMetadata(typeof(ToggleButton)));
        }

        public object Header { get { return GetValue(HeaderProperty); } set { SetValue(HeaderProperty, value); } }
        public object LargeIcon { get { return GetValue(LargeIconProperty); } set { SetValue(LargeIconProperty, value); } }
        public RibbonControlSize Size { get { return (RibbonControlSize)GetValue(SizeProperty); } set { SetValue(SizeProperty, value); } }

        /// <summary>Clicks the button from code: toggles it and raises Click.</summary>
        public void InvokeClick()
        {
            OnClick();
        }
    }

    /// <summary>A menu item; an icon given as a path is shown as that image.</summary>
    public class MenuItem : System.Windows.Controls.MenuItem
    {
        static MenuItem()
        {
            IconProperty.OverrideMetadata(typeof(MenuItem), new FrameworkPropertyMetadata(null, null, CoerceIcon));
        }

        private static object CoerceIcon(DependencyObject d, object value)
        {
            var path = value as string;
            if (path == null)
                return value;
            var image = new Image { Width = 16, Height = 16 };
            image.SetBinding(Image.SourceProperty, new Binding { Source = path });
            return image;
        }
    }

    /// <summary>A button that drops down a list of its items, each in a Fluent.MenuItem.</summary>
    public class DropDownButton : ItemsControl
    {
        public static readonly DependencyProperty HeaderProperty = Button.HeaderProperty.AddOwner(typeof(DropDownButton));
        public static readonly DependencyProperty SizeProperty = Button.SizeProperty.AddOwner(typeof(DropDownButton));

        static DropDownButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DropDownButton), new FrameworkPropertyMetadata(typeof(DropDownButton)));
        }

        public DropDownButton()
        {
            // A click on an item closes the drop-down.
            AddHandler(System.Windows.Controls.MenuItem.ClickEvent, new RoutedEventHandler((sender, e) =>
            {
                var toggle = GetTemplateChild("PART_Toggle") as System.Windows.Controls.Primitives.ToggleButton;
                if (toggle != null)
                    toggle.IsChecked = false;
            }));
        }

        public object Header { get { return GetValue(HeaderProperty); } set { SetValue(HeaderProperty, value); } }
        public RibbonControlSize Size { get { return (RibbonControlSize)GetValue(SizeProperty); } set { SetValue(SizeProperty, value); } }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new MenuItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is MenuItem;
        }
    }
}
