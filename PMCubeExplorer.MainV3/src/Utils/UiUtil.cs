/*
 * Static helpers run work on the WPF UI thread and reach into the main window for its progress
 * indicator, button context menus and process discovery view. The progress helpers do nothing when
 * the application's main window is not a MainWindow.
 */
using System.Windows;
using System;
using System.Windows.Controls;
using Xceed.Wpf.AvalonDock.Layout;
using PMCubeExplorer.Commons.UI.Controls;
using PMCubeExplorer.MainV3.Controls.Views;
using Button = System.Windows.Controls.Button;

namespace PMCubeExplorer.MainV3.Utils
{
    public class UiUtil
    {
        public static void ExecUi(System.Action action)
        {
            // Invoke blocks the caller until the action has finished on the dispatcher thread.
            Application.Current.Dispatcher.Invoke(action);
        }


        public static PMCubeExplorer.Commons.UI.Controls.ProgressIndicator GetMainProgressIndicator()
        {
            var window = GetMainWindow();
            
            if (window != null)
            {
                return window.MainProgressIndicator;
            }
            
            return null;
        }

        public static void MainProgressIndicatorExec(System.Action action, int maxProgress)
        {
            var progInd = GetMainProgressIndicator();
            // Without a main progress indicator the action is not run at all.
            if (progInd != null)
            {
                // The indicator is reset to the new maximum before the action starts, so earlier
                // progress does not carry over.
                progInd.Reset(maxProgress);
                progInd.Execute(action, false);
            }
        }
        
        public static MainWindow GetMainWindow()
        {
            // Gives null when no main window is set or it is of another type.
            return Application.Current.MainWindow as MainWindow;
        }
        
        public static void OpenContextMenu(Button button)
        {
            if (button != null)
            {
                button.ContextMenu.IsEnabled = true;
                // The menu is anchored to the button and placed below it before opening, so it
                // drops down from the button itself.
                button.ContextMenu.PlacementTarget = button;
                button.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                button.ContextMenu.IsOpen = true;
            }
        }

        public static ProcessDiscoveryView GetProgressDiscoveryView()
        {
            return GetMainWindow().ProcessDiscoveryView.Content as ProcessDiscoveryView;
        }
    }
}
