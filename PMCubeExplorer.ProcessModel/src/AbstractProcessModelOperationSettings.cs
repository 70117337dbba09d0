namespace PMCubeExplorer.ProcessModel
{
    /// <summary>
    /// Base of the settings that a process model operation plug-in's configurator hands on.
    /// </summary>
    public abstract class AbstractProcessModelOperationSettings
    {
    }
}
