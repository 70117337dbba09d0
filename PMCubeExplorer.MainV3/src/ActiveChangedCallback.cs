namespace PMCubeExplorer.MainV3
{
    /// <summary>
    /// Called when a document becomes active or inactive.
    /// </summary>
    public delegate void ActiveChangedCallback(bool isActive);
}
