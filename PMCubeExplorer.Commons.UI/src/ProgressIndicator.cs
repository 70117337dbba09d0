using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace PMCubeExplorer.Commons.UI.Controls
{
    /// <summary>
    /// Wraps a window's content and lays a busy overlay with a message and a progress bar over it
    /// while work that Execute started runs off the UI thread. Progress may be reported from any
    /// thread, from several at once.
    /// </summary>
    public class ProgressIndicator : ContentControl
    {
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register(
            "IsBusy", typeof(bool), typeof(ProgressIndicator), new PropertyMetadata(false));

        public static readonly DependencyProperty IsIndeterminateProperty = DependencyProperty.Register(
            "IsIndeterminate", typeof(bool), typeof(ProgressIndicator), new PropertyMetadata(false));

        public static readonly DependencyProperty MaxProgressValueProperty = DependencyProperty.Register(
            "MaxProgressValue", typeof(int), typeof(ProgressIndicator), new PropertyMetadata(100));

        public static readonly DependencyProperty ProgressValueProperty = DependencyProperty.Register(
            "ProgressValue", typeof(double), typeof(ProgressIndicator), new PropertyMetadata(0d));

        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(
            "Message", typeof(string), typeof(ProgressIndicator), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Number of actions started by Execute that have not ended yet.
        /// </summary>
        private int _RunningActions;

        static ProgressIndicator()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ProgressIndicator), new FrameworkPropertyMetadata(typeof(ProgressIndicator)));
        }

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        public bool IsIndeterminate
        {
            get { return (bool)GetValue(IsIndeterminateProperty); }
            set { SetValue(IsIndeterminateProperty, value); }
        }

        public int MaxProgressValue
        {
            get { return (int)GetValue(MaxProgressValueProperty); }
            set { SetValue(MaxProgressValueProperty, value); }
        }

        public double ProgressValue
        {
            get { return (double)GetValue(ProgressValueProperty); }
            set { SetValue(ProgressValueProperty, value); }
        }

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        public void SetMaxProgressValue(int maxProgress)
        {
            OnUiThread(() => MaxProgressValue = maxProgress);
        }

        public void Reset()
        {
            OnUiThread(() =>
            {
                ProgressValue = 0;
                Message = string.Empty;
            });
        }

        public void Reset(int maxProgress)
        {
            OnUiThread(() =>
            {
                ProgressValue = 0;
                Message = string.Empty;
                MaxProgressValue = maxProgress;
            });
        }

        public void ReportProgress(double increment = 1)
        {
            // Increments are applied one after the other on the UI thread, so concurrent reports
            // add up.
            OnUiThread(() => ProgressValue += increment);
        }

        public void ReportProgress(string message)
        {
            OnUiThread(() => Message = message);
        }

        /// <summary>
        /// Starts the action on a background thread and returns at once; the overlay stays until
        /// every started action has ended. An exception is shown in the ExceptionDialog.
        /// </summary>
        public void Execute(Action action)
        {
            Start(action, null);
        }

        public void Execute(Action action, bool isIndeterminate)
        {
            Start(action, isIndeterminate);
        }

        private void Start(Action action, bool? isIndeterminate)
        {
            Interlocked.Increment(ref _RunningActions);
            OnUiThread(() =>
            {
                if (isIndeterminate.HasValue)
                    IsIndeterminate = isIndeterminate.Value;
                IsBusy = true;
            });
            Task.Run(() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    ExceptionDialog.ShowException(e);
                }
                finally
                {
                    if (Interlocked.Decrement(ref _RunningActions) == 0)
                        OnUiThread(() => IsBusy = false);
                }
            });
        }

        private void OnUiThread(Action action)
        {
            if (Dispatcher.CheckAccess())
                action();
            else
                Dispatcher.BeginInvoke(action);
        }
    }
}
