/*
 * Wizard page holding four boolean options, one for each part to update: dimensions, fact table,
 * case table and event table. All four start as true. A checkbox handler allows moving to the next
 * page only while at least one option is set.
 */
using PMCubeExplorer.ETL.Adapter;
using System.Windows;
using Xceed.Wpf.Toolkit;

namespace PMCubeExplorer.ETL.UI.Wizards
{
  public partial class TranformationOptionsPage : WizardPage
  {
    /// <summary>
    /// Each option is a dependency property so the page's checkboxes can bind to it, and its
    /// default of true means a fresh page has every update selected.
    /// </summary>
    public static readonly DependencyProperty IsUpdateDimensionsProperty = DependencyProperty.Register(
      "IsUpdateDimensions", typeof(bool), typeof(TranformationOptionsPage), new PropertyMetadata(true)
    );

    public static readonly DependencyProperty IsUpdateFactTableProperty = DependencyProperty.Register(
      "IsUpdateFactTable", typeof(bool), typeof(TranformationOptionsPage), new PropertyMetadata(true)
    );

    public static readonly DependencyProperty IsUpdateCaseTableProperty = DependencyProperty.Register(
      "IsUpdateCaseTable", typeof(bool), typeof(TranformationOptionsPage), new PropertyMetadata(true)
    );

    public static readonly DependencyProperty IsUpdateEventTableProperty = DependencyProperty.Register(
      "IsUpdateEventTable", typeof(bool), typeof(TranformationOptionsPage), new PropertyMetadata(true)
    );

    public bool IsUpdateDimensions
    {
      get { return (bool)GetValue(IsUpdateDimensionsProperty); }
      set { SetValue(IsUpdateDimensionsProperty, value); }
    }

    public bool IsUpdateFactTable
    {
      get { return (bool)GetValue(IsUpdateFactTableProperty); }
      set { SetValue(IsUpdateFactTableProperty, value); }
    }

    public bool IsUpdateCaseTable
    {
      get { return (bool)GetValue(IsUpdateCaseTableProperty); }
      set { SetValue(IsUpdateCaseTableProperty, value); }
    }

    public bool IsUpdateEventTable
    {
      get { return (bool)GetValue(IsUpdateEventTableProperty); }
      set { SetValue(IsUpdateEventTableProperty, value); }
    }

    public TranformationOptionsPage()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Reads all four properties instead of the sender, so one handler can serve every checkbox;
    /// with only IsUpdateFactTable true the result is true, with all four false it is false.
    /// Setting the properties from code does not run this handler.
    /// </summary>
    private void CheckBox_Checked(object sender, RoutedEventArgs e)
    {
      this.CanSelectNextPage = IsUpdateDimensions || IsUpdateFactTable || IsUpdateCaseTable || IsUpdateEventTable;
    }
  }
}
