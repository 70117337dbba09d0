/*
 * Wizard page that holds a file path and allows moving to the next page only while that path names
 * an existing file.
 */
using PMCubeExplorer.ETL.Adapter;
using Xceed.Wpf.Toolkit;
using System.Windows;
using System.IO;

namespace PMCubeExplorer.ETL.UI.Wizards
{
  public partial class SelectMetadataFileWizardPage : WizardPage
  {
    /// <summary>
    /// Defaults to an empty string, and WPF does not run the change callback for a default value,
    /// so CanSelectNextPage is first recomputed only when a path is actually set.
    /// </summary>
    public static readonly DependencyProperty FilePathProperty = DependencyProperty.Register(
      "FilePath", typeof(string), typeof(SelectMetadataFileWizardPage), new PropertyMetadata(string.Empty, FilePathChanged)
    );

    public string FilePath
    {
      get { return (string)GetValue(FilePathProperty); }
      set { SetValue(FilePathProperty, value); }
    }

    public SelectMetadataFileWizardPage()
    {
      InitializeComponent();
    }

    private static void FilePathChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      SelectMetadataFileWizardPage p = d as SelectMetadataFileWizardPage;

      if (p != null)
      {
        string value = e.NewValue as string;
        // A null path, a missing file or a directory (File.Exists is false for each) blocks Next;
        // the check runs only on change, so a file deleted later is not noticed.
        p.CanSelectNextPage = value != null && File.Exists(value);
      }
    }
  }
}
