/*
 * Process-wide singleton that forwards visualization requests to callbacks registered by other
 * code. Activating a style operation, deactivating one by type, and opening a control in a view
 * each have one callback slot, so registering again replaces the earlier callback. Requests made
 * while a slot is empty are silently dropped.
 */
using PMCubeExplorer.VisualizationV3.Style;
using PMCubeExplorer.VisualizationV3.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace PMCubeExplorer.VisualizationV3
{
    public class VisualizationUtil
    {
        private VisualizationUtil() { }

        private static VisualizationUtil _Instance = new VisualizationUtil();

        public static VisualizationUtil Instance
        {
            get { return _Instance; }
        }

        private Action<Type, IStyleOperation> ActivateStyleOpCallback { get; set; }

        public void RegisterActivateStyleOperationCallback(Action<Type, IStyleOperation> callback)
        {
            // Passing null clears the slot and turns later activation requests into no-ops.
            ActivateStyleOpCallback = callback;
        }

        public void ActivateStyleOperation(Type processModelType, IStyleOperation op)
        {
            if (ActivateStyleOpCallback != null)
            {
                ActivateStyleOpCallback(processModelType, op);
            }
        }

        private Action<Type, Type> DeactivateStyleOpCallback { get; set; }

        public void RegisterDeactivateStyleOperationCallback(Action<Type, Type> callback)
        {
            DeactivateStyleOpCallback = callback;
        }

        public void DeactivateStyleOperation(Type processModelType, Type opType)
        {
            if (DeactivateStyleOpCallback != null)
            {
                DeactivateStyleOpCallback(processModelType, opType);
            }
        }

        private Action<UserControl> OpenInViewCallback { get; set; }

        public void RegisterOpenInViewCallback(Action<UserControl> callback)
        {
            OpenInViewCallback = callback;
        }

        public void OpenInView(UserControl viewContent)
        {
            if (OpenInViewCallback != null)
            {
                // Invoke blocks the caller until the callback has run on the UI thread, letting it
                // build WPF content; Application.Current must not be null.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    OpenInViewCallback(viewContent);
                });
            }
        }
    }
}
