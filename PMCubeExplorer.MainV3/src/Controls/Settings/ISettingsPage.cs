namespace PMCubeExplorer.MainV3.Controls.Settings
{
    /// <summary>
    /// A page of the settings dialog: OK saves every page, Cancel discards every page's edits.
    /// </summary>
    public interface ISettingsPage
    {
        void SaveChanges();

        void DiscardChanges();
    }
}
