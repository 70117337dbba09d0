/*
 * Plugin that names the process model type it handles and builds its enhancer.
 */
using System;
using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.TimeEnhancement
{
    public interface ITimeEnhancementPlugin : IPlugin
    {
        Type ProcessModelType { get; }

        ITimeEnhancement BuildTimeEnhancement();
    }
}
