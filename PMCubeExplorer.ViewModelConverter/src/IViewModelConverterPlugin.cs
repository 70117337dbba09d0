/*
 * Describes a plugin tied to one model type that creates converters and annotaters for it;
 * GetPluginByModelType selects plugins by ModelType.
 */
using PMCubeExplorer.Commons.Plugin;
using System;

namespace PMCubeExplorer.ViewModelConverter
{
    // 圖形化連接轉換器
    public interface IViewModelConverterPlugin : IPlugin
    {
        Type ModelType { get; }
        IProcessModelConverter CreateConverter(string style = "");
        IAnnotater CreateAnnotater();

        IProcessModelConverter CreateConverterV3();
    }
}
