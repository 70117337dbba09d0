/*
 * Exported through MEF as an IPlugin, it declares ProcessMap as its supported model type and hands
 * out a new TimeEnhancementProcessMap on every BuildTimeEnhancement call.
 */
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.ProcessModel.ProcessMap;
using System;
using System.ComponentModel.Composition;

namespace PMCubeExplorer.TimeEnhancement.ProcessMap
{
    [Export(typeof(IPlugin))]
    public class TimeEnhancementProcessMapPlugin : ITimeEnhancementPlugin
    {
        public Type ProcessModelType
        {
            get { return typeof(PMCubeExplorer.ProcessModel.ProcessMap.ProcessMap); }
        }

        public ITimeEnhancement BuildTimeEnhancement()
        {
            return new TimeEnhancementProcessMap();
        }


        public string Name
        {
            get { return "Process Map Time Enhancement Plugin"; }
        }
    }
}
