/*
 * Base window that hosts a supplied settings control. Pressing OK calls the overridable Execute
 * and then closes, so subclasses put their work in Execute.
 */
using System.Windows;
using System.Windows.Controls;

namespace PMCubeExplorer.MainV3.Dialogs
{
    /// <summary>
    /// Interaction logic for DefaultOperationSettingDialog.xaml
    /// </summary>
    public partial class DefaultOperationSettingDialog : Window
    {
        public DefaultOperationSettingDialog(Window owner, UserControl content, string title)
        {
            InitializeComponent();

            Title = title;
            Owner = owner;
            ContentViewer.Content = content;
        }

        /// <summary>
        /// Execute runs before Close, so an exception thrown by Execute leaves the window open.
        /// </summary>
        private void OkayButton_Click(object sender, RoutedEventArgs e)
        {
           Execute();
           Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
        }

        protected virtual void Execute()
        {
        }
    }
}
