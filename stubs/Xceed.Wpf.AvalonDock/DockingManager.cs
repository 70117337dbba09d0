// Stand-in for the AvalonDock docking library (Xceed.Wpf.AvalonDock), which no package registry
// serves. Only what the program's main window uses: the manager lays out its panels side by
// side or one above the other with splitters between them, and shows each pane as tabs of its
// documents or tool panes. Floating and auto-hiding are not offered.
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Xceed.Wpf.AvalonDock.Layout;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/avalondock", "Xceed.Wpf.AvalonDock")]
[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/avalondock", "Xceed.Wpf.AvalonDock.Layout")]

namespace Xceed.Wpf.AvalonDock
{
    public class DockingManager : ContentControl
    {
        public static readonly DependencyProperty LayoutProperty = DependencyProperty.Register("Layout", typeof(LayoutRoot), typeof(DockingManager),
            new PropertyMetadata(null, (d, e) => ((DockingManager)d).Build()));

        public LayoutRoot Layout
        {
            get { return (LayoutRoot)GetValue(LayoutProperty); }
            set { SetValue(LayoutProperty, value); }
        }

        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);
            Build();
        }

        private void Build()
        {
            if (IsInitialized)
                Content = Layout != null && Layout.RootPanel != null ? CreateView(Layout.RootPanel) : null;
        }

        private static UIElement CreateView(LayoutGroup element)
        {
            var panel = element as LayoutPanel;
            if (panel == null)
                return CreatePaneView(element);

            // Children side by side (or one above the other), a splitter between each two.
            var grid = new Grid();
            bool horizontal = panel.Orientation == Orientation.Horizontal;
            var children = panel.Children.ToList();
            for (int i = 0; i < children.Count; i++)
            {
                if (i > 0)
                {
                    var splitter = new GridSplitter { ResizeBehavior = GridResizeBehavior.PreviousAndNext, HorizontalAlignment = HorizontalAlignment.Stretch, VerticalAlignment = VerticalAlignment.Stretch };
                    AddCell(grid, splitter, horizontal, new GridLength(5));
                }
                // A document pane takes the room that the panes beside it leave.
                var child = children[i];
                var length = child is LayoutDocumentPane ? new GridLength(1, GridUnitType.Star) : horizontal ? child.DockWidth : child.DockHeight;
                AddCell(grid, CreateView(child), horizontal, length);
            }
            return grid;
        }

        private static void AddCell(Grid grid, UIElement view, bool horizontal, GridLength length)
        {
            if (horizontal)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = length });
                Grid.SetColumn(view, grid.ColumnDefinitions.Count - 1);
            }
            else
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = length });
                Grid.SetRow(view, grid.RowDefinitions.Count - 1);
            }
            grid.Children.Add(view);
        }

        private static UIElement CreatePaneView(LayoutGroup pane)
        {
            var view = ((ILayoutPane)pane).View;
            var oldGrid = view.Parent as Panel;
            if (oldGrid != null)
                oldGrid.Children.Remove(view);
            return view;
        }
    }
}
