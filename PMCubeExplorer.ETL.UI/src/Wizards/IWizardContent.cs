/*
 * Wizard content contract: the chosen adapter plugin and whether proceeding is allowed.
 */
using PMCubeExplorer.ETL.Adapter;

namespace PMCubeExplorer.ETL.UI.Wizards
{
  public interface IWizardContent
  {
    IAdapterPlugin SelectedAdapterPlugin { get; set; }
    bool CanProceed { get; }
  }
}
