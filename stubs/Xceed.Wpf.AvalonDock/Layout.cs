// Stand-in for the AvalonDock docking library (Xceed.Wpf.AvalonDock): the layout model that a
// DockingManager shows. Panels and pane groups hold panes side by side; a pane holds documents or
// tool panes (anchorables), shown as tabs. One content of the layout is active at a time.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;

namespace Xceed.Wpf.AvalonDock.Layout
{
    public abstract class LayoutElement : DependencyObject
    {
        internal LayoutElement Parent { get; set; }

        internal LayoutRoot Root
        {
            get { return this as LayoutRoot ?? (Parent != null ? Parent.Root : null); }
        }
    }

    [ContentProperty("RootPanel")]
    public class LayoutRoot : LayoutElement
    {
        private LayoutPanel _rootPanel;

        public LayoutPanel RootPanel
        {
            get { return _rootPanel; }
            set { _rootPanel = value; if (value != null) value.Parent = this; }
        }

        /// <summary>
        /// This is internal here and raises no change event. The library's ActiveContent is public
        /// and raises ActiveContentChanged.
        /// </summary>
        internal LayoutContent ActiveContent { get; set; }
    }

    /// <summary>A part of the layout that takes a share of its panel's room.</summary>
    public abstract class LayoutGroup : LayoutElement
    {
        public GridLength DockWidth { get; set; } = new GridLength(1, GridUnitType.Star);

        public GridLength DockHeight { get; set; } = new GridLength(1, GridUnitType.Star);
    }

    [ContentProperty("Children")]
    public class LayoutPanel : LayoutGroup
    {
        public LayoutPanel()
        {
            Children.CollectionChanged += (sender, e) => { foreach (var child in Children) child.Parent = this; };
        }

        public Orientation Orientation { get; set; }

        public ObservableCollection<LayoutGroup> Children { get; } = new ObservableCollection<LayoutGroup>();
    }

    /// <summary>
    /// Here this is a plain panel that takes any group. The library's anchorable pane group holds
    /// only anchorable panes.
    /// </summary>
    public class LayoutAnchorablePaneGroup : LayoutPanel
    {
    }

    internal interface ILayoutPane
    {
        TabControl View { get; }
    }

    /// <summary>A pane: its contents as tabs, one of them selected.</summary>
    [ContentProperty("Children")]
    public abstract class LayoutPane<T> : LayoutGroup, ILayoutPane where T : LayoutContent
    {
        private TabControl _view;

        protected LayoutPane()
        {
            Children.CollectionChanged += (sender, e) =>
            {
                foreach (var child in Children)
                    child.Parent = this;
                if (_view != null)
                    Sync();
            };
        }

        public ObservableCollection<T> Children { get; } = new ObservableCollection<T>();

        public void InsertChildAt(int index, T child)
        {
            Children.Insert(index, child);
        }

        public void RemoveChild(T child)
        {
            Children.Remove(child);
        }

        TabControl ILayoutPane.View
        {
            get
            {
                if (_view == null)
                {
                    _view = new TabControl { TabStripPlacement = this is LayoutDocumentPane ? Dock.Top : Dock.Bottom };
                    Sync();
                }
                return _view;
            }
        }

        /// <summary>Brings the tabs in line with the children, keeping the selection where it can.</summary>
        private void Sync()
        {
            foreach (var tab in _view.Items.OfType<TabItem>().Where(tab => !Children.Any(child => child.Tab == tab)).ToList())
                _view.Items.Remove(tab);
            for (int i = 0; i < Children.Count; i++)
            {
                var tab = Children[i].Tab;
                if (_view.Items.IndexOf(tab) == i)
                    continue;
                var oldPane = tab.Parent as ItemsControl;
                if (oldPane != null)
                    oldPane.Items.Remove(tab);
                _view.Items.Insert(i, tab);
            }
            SelectVisibleTab(_view);
        }

        internal static void SelectVisibleTab(TabControl view)
        {
            var selected = view.SelectedItem as TabItem;
            if (selected == null || selected.Visibility != Visibility.Visible)
                view.SelectedItem = view.Items.OfType<TabItem>().FirstOrDefault(tab => tab.Visibility == Visibility.Visible);
        }
    }

    public class LayoutDocumentPane : LayoutPane<LayoutContent>
    {
    }

    public class LayoutAnchorablePane : LayoutPane<LayoutAnchorable>
    {
    }

    /// <summary>A document or tool pane: a tab with a title, a close button and its content.</summary>
    [ContentProperty("Content")]
    public abstract class LayoutContent : LayoutElement
    {
        internal readonly TabItem Tab = new TabItem();
        private readonly TextBlock _title = new TextBlock();
        private readonly Button _close = new Button { Content = "\u00D7", Padding = new Thickness(3, 0, 3, 0), Margin = new Thickness(4, 0, 0, 0), BorderThickness = new Thickness(0), Background = Brushes.Transparent };
        private bool _isActive;

        protected LayoutContent()
        {
            var header = new StackPanel { Orientation = Orientation.Horizontal };
            header.Children.Add(_title);
            header.Children.Add(_close);
            Tab.Header = header;
            _close.Click += (sender, e) => Close();
            // Selecting the tab makes its content the active one.
            Tab.AddHandler(Selector.SelectedEvent, new RoutedEventHandler((sender, e) => { if (e.OriginalSource == Tab) IsActive = true; }));
        }

        public string Title
        {
            get { return _title.Text; }
            set { _title.Text = value; }
        }

        public object Content
        {
            get { return Tab.Content; }
            set { Tab.Content = value; }
        }

        public ResourceDictionary Resources
        {
            get { return Tab.Resources; }
            set { Tab.Resources = value; }
        }

        public string ContentId { get; set; }

        public bool CanClose
        {
            get { return _close.Visibility == Visibility.Visible; }
            set { _close.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// This is stored but never read, since this stub cannot float a content. The library lets
        /// the user drag the content into its own floating window when this is true.
        /// </summary>
        public bool CanFloat { get; set; }

        /// <summary>Whether this is the active content of its layout: the selected tab, at most one at a time.</summary>
        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                if (_isActive == value)
                    return;
                _isActive = value;
                var root = Root;
                if (value)
                {
                    Tab.IsSelected = true;
                    if (root != null)
                    {
                        var previous = root.ActiveContent;
                        root.ActiveContent = this;
                        if (previous != null && previous != this)
                            previous.IsActive = false;
                    }
                }
                else if (root != null && root.ActiveContent == this)
                {
                    root.ActiveContent = null;
                }
                if (IsActiveChanged != null)
                    IsActiveChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler IsActiveChanged;

        /// <summary>
        /// Only Closed is raised. The library first raises a cancellable Closing event.
        /// </summary>
        public event EventHandler Closed;

        /// <summary>The close button: a document leaves its pane.</summary>
        protected virtual void Close()
        {
            var pane = Parent as LayoutDocumentPane;
            if (pane != null)
                pane.RemoveChild(this);
            IsActive = false;
            if (Closed != null)
                Closed(this, EventArgs.Empty);
        }
    }

    public class LayoutDocument : LayoutContent
    {
    }

    /// <summary>A tool pane; closing it hides it.</summary>
    public class LayoutAnchorable : LayoutContent
    {
        public bool IsVisible
        {
            get { return Tab.Visibility == Visibility.Visible; }
            set
            {
                if (IsVisible == value)
                    return;
                Tab.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                var pane = Tab.Parent as TabControl;
                if (pane != null)
                    LayoutAnchorablePane.SelectVisibleTab(pane);
                if (!value)
                    IsActive = false;
                if (IsVisibleChanged != null)
                    IsVisibleChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler IsVisibleChanged;

        /// <summary>
        /// CanAutoHide, CanHide and CanDockAsTabbedDocument are stored but never read here. In the
        /// library they decide whether the user may auto-hide or hide the pane, or dock it as a
        /// document.
        /// </summary>
        public bool CanAutoHide { get; set; }

        public bool CanHide { get; set; }

        public bool CanDockAsTabbedDocument { get; set; }

        /// <summary>
        /// Closing only hides the tab here. In the library, Close removes the anchorable from the
        /// layout, and hiding is done by Hide.
        /// </summary>
        protected override void Close()
        {
            IsVisible = false;
        }
    }
}
