/*
 * Static WPF helpers: a ToolBar Loaded handler that hides named template parts and resets a
 * margin, plus a shortcut that binds a dependency property to a path on an explicit source.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace PMCubeExplorer.Commons.UI
{
    public static class UiUtil
    {
        public static void ToolBar_Loaded(object sender, RoutedEventArgs e)
        {
            ToolBar toolBar = sender as ToolBar;

            FrameworkElement overflowGr = toolBar.Template.FindName("OverflowGrid", toolBar) as FrameworkElement;
            // Each template part is changed only if the template defines it under this name, so
            // toolbars with other templates are left untouched.
            if (overflowGr != null)
            {
                overflowGr.Visibility = Visibility.Collapsed;
            }
            
            FrameworkElement mainPanelBorder = toolBar.Template.FindName("MainPanelBorder", toolBar) as FrameworkElement;

            if (mainPanelBorder != null)
            {
                mainPanelBorder.Margin = new Thickness();
            }
        }

        public static void CreateBinding(string path, object source, FrameworkElement target, DependencyProperty property)
        {
            Binding binding = new Binding(path);
            // An explicit Source makes the path resolve against this object rather than the
            // target's DataContext.
            binding.Source = source;
            target.SetBinding(property, binding);
        }
    }
}
