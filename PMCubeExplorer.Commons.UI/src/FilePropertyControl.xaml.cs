/*
 * Lets the user pick a file or folder path into a bindable FileName through a browse handler, with
 * Caption and FileFilter as further bindable settings. IsSave and IsPath choose between a save
 * dialog, a folder browser and an open dialog. Each dialog starts from the current FileName and
 * writes back only when the user confirms, so a cancel leaves the value unchanged.
 */
using System.Windows;
using System.Windows.Controls;

using System.Windows.Forms;

using SaveFileDialog = Microsoft.Win32.SaveFileDialog;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;
using UserControl = System.Windows.Controls.UserControl;

namespace PMCubeExplorer.Commons.UI.Controls
{

    /// <summary>
    /// Interaktionslogik für FilePropertyControl.xaml
    /// </summary>
    public partial class FilePropertyControl : UserControl
    {
        /// <summary>
        /// When true and IsSave is false, browsing selects a folder rather than a file.
        /// </summary>
        public static readonly DependencyProperty IsPathProperty = DependencyProperty.Register(
            "IsPath",
            typeof(bool),
            typeof(FilePropertyControl),
            new PropertyMetadata(false));

        public bool IsPath
        {
            get { return (bool)GetValue(IsPathProperty); }
            set { SetValue(IsPathProperty, value); }
        }

        public static readonly DependencyProperty IsSaveProperty = DependencyProperty.Register(
            "IsSave",
            typeof(bool),
            typeof(FilePropertyControl),
            new PropertyMetadata(false));

        public bool IsSave
        {
            get { return (bool)GetValue(IsSaveProperty); }
            set { SetValue(IsSaveProperty, value); }
        }

        public static readonly DependencyProperty FileNameProperty = DependencyProperty.Register(
            "FileName",
            typeof(string),
            typeof(FilePropertyControl),
            new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(
            "Caption",
            typeof(string),
            typeof(FilePropertyControl),
            new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty FileFilterProperty = DependencyProperty.Register(
            "FileFilter",
            typeof(string),
            typeof(FilePropertyControl),
            new PropertyMetadata(string.Empty));

        public FilePropertyControl()
        {
            InitializeComponent();
        }
        
        public string FileName
        {
            get { return (string)GetValue(FileNameProperty); }
            set { SetValue(FileNameProperty, value); }
        }

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public string FileFilter
        {
            get { return (string)GetValue(FileFilterProperty); }
            set { SetValue(FileFilterProperty, value); }
        }


        /// <summary>
        /// IsSave is checked first, so with both flags true a save dialog opens; with neither set,
        /// an open dialog for a single file is shown.
        /// </summary>
        private void BrowseButton_Click(object sender, RoutedEventArgs e)
        {
            if (IsSave)
            {
                var dialog = new SaveFileDialog { FileName = FileName, Filter = FileFilter };

                // ShowDialog returns a nullable bool here, so comparing with true treats both
                // false and null as a cancel.
                if (dialog.ShowDialog() == true)
                    FileName = dialog.FileName;
            }
            else if (IsPath)
            {
                var dialog = new FolderBrowserDialog();
                dialog.SelectedPath = FileName;

                var result = dialog.ShowDialog();
                // The Forms folder browser reports its outcome as a DialogResult instead of a
                // nullable bool.
                if (result == DialogResult.OK)
                    FileName = dialog.SelectedPath;
            }
            else
            {
                var dialog = new OpenFileDialog { FileName = FileName, Multiselect = false, Filter = FileFilter };

                if (dialog.ShowDialog() == true)
                    FileName = dialog.FileName;
            }

        }

    }
}
