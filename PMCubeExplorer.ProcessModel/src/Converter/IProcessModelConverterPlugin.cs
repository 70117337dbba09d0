/*
 * Plugin that declares a source and a target model type and hands out converters between them.
 */
using System;
using PMCubeExplorer.Commons.Plugin;

namespace PMCubeExplorer.ProcessModel.Converter
{
    public interface IProcessModelConverterPlugin
        : IPlugin
    {
        Type OriginalModelType { get; }
        Type TargetModelType { get; }

        IConverter CreateConverter();
    }
}
