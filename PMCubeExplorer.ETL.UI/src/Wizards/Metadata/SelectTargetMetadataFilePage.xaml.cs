/*
 * The final wizard page, which collects the path of the metadata file to write; Finish is enabled
 * exactly when the path is non-empty.
 */
using Xceed.Wpf.Toolkit;
using System.Windows;
using PMCubeExplorer.ETL.Adapter;

namespace PMCubeExplorer.ETL.UI.Wizards.Metadata
{
    /// <summary>
    /// Interaction logic for SelectTargetMetadataFilePage.xaml
    /// </summary>
    public partial class SelectTargetMetadataFilePage : WizardPage
    {
        public static readonly DependencyProperty FilePathProperty =
            DependencyProperty.Register("FilePath", typeof(string), typeof(SelectTargetMetadataFilePage), new PropertyMetadata(string.Empty,FilePathChanged));

        public SelectTargetMetadataFilePage()
        {
            InitializeComponent();
        }

        public string FilePath
        {
            get { return (string) GetValue(FilePathProperty); }
            set { SetValue(FilePathProperty, value); }
        }

        /// <summary>
        /// Dependency property callbacks fire only on a change, so the empty default does not
        /// trigger this one. Setting a path and then clearing it to empty or null turns CanFinish
        /// back off.
        /// </summary>
        private static void FilePathChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SelectTargetMetadataFilePage page = d as SelectTargetMetadataFilePage;
            if (page != null)
            {
                page.CanFinish = !string.IsNullOrEmpty(e.NewValue as string);
            }
        }
    }
}
