/*
 * Installs a handler for exceptions that escape the UI dispatcher, so they are shown in a dialog
 * instead of ending the application.
 */
using PMCubeExplorer.Commons;
using PMCubeExplorer.Commons.UI;
using PMCubeExplorer.Commons.UI.Controls;
using System;
using System.Windows;
using System.Windows.Threading;
using Xceed.Wpf.AvalonDock;
using PMCubeExplorer.MainV3.Utils;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.Metadata.Concept;

namespace MainV3
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application
	{
        public App()
        {
            // Application.Current already refers to this instance here, because the base
            // Application constructor has run before this body.
            System.Windows.Application.Current.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(OnUnhandledException);
        }

        private void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            PMCubeExplorer.Commons.ExceptionDialog.ShowException(e.Exception);
            // Marking the exception handled keeps WPF from shutting the process down once the
            // dialog returns.
            e.Handled = true;
        }
	}
}
