using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using PMCubeExplorer.Commons.Enumerations;
using PMCubeExplorer.Commons.Plugin;
using PMCubeExplorer.DataSelection;
using PMCubeExplorer.ProcessDiscovery;
using PMCubeExplorer.ProcessDiscovery.FuzzyMiner;
using PMCubeExplorer.ProcessDiscovery.FuzzyMiner.Metric;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.Tests.Commons;

namespace PMCubeExplorer.Tests.Discovery
{
    /// <summary>
    /// The miner plug-ins as PluginManager finds them in the plug-in folder (./Plugins). MEF's
    /// AssemblyCatalog cannot list a miner assembly without WPF (its configurator is a WPF control),
    /// so this catalog takes the types of each assembly that load; PluginManager itself loads the
    /// metric and converter plug-ins of the same folder.
    /// </summary>
    internal static class MinerPlugins
    {
        private static readonly List<IPlugin> Plugins = Load();

        private static List<IPlugin> Load()
        {
            var catalog = new AggregateCatalog();
            foreach (var file in Directory.GetFiles(PMCubeExplorer.Commons.Plugin.Properties.Settings.Default.PluginPath, "*.dll"))
            {
                Type[] types;
                try
                {
                    types = Assembly.LoadFrom(file).GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(type => type != null).ToArray();
                }
                catalog.Catalogs.Add(new TypeCatalog(types));
            }
            var host = new PluginHost();
            new CompositionContainer(catalog).ComposeParts(host);
            // PluginManager gets the miners too, as MEF lists them where WPF loads (the Serializer reads their known types)
            var managed = typeof(PluginManager).GetProperty("Plugins", BindingFlags.NonPublic | BindingFlags.Instance);
            managed.SetValue(PluginManager.Instance, ((List<IPlugin>)managed.GetValue(PluginManager.Instance)).Concat(host.Plugins.OfType<IProcessDiscoveryPlugin>()).ToList());
            return host.Plugins;
        }

        internal static IEnumerable<IProcessDiscoveryPlugin> All
        {
            get { return Plugins.OfType<IProcessDiscoveryPlugin>(); }
        }

        internal static IProcessDiscoveryPlugin Get(string name)
        {
            return All.GetPluginByName(name);
        }

        /// <summary>The fuzzy miner's settings with its configurator's choice: the first metric plug-in of each kind.</summary>
        internal static FuzzyMinerSettings FuzzySettings()
        {
            var settings = new FuzzyMinerSettings();
            settings.UnarySignificance = PluginManager.Instance.GetPlugins<IUnarySignificancePlugin>().First();
            settings.BinarySignificance = PluginManager.Instance.GetPlugins<IBinarySignificancePlugin>().First();
            settings.BinaryCorrelation = PluginManager.Instance.GetPlugins<IBinaryCorrelationPlugin>().First();
            return settings;
        }

        /// <summary>
        /// Mines a cell as DefaultProcessDiscoveryOperation does: a fresh miner from the plug-in, the
        /// model rated by ProcessModelQualityUtil with the cell's case count.
        /// </summary>
        internal static IProcessModel Mine(string pluginName, AbstractMinerSettings settings, LogMetrics cell, out Representativity quality)
        {
            IMiner miner = Get(pluginName).CreateInstance(settings);
            IProcessModel model = miner.GenerateModel(cell);
            quality = ProcessModelQualityUtil.CheckQuality(model, cell, cell.SimpleEventLog.TotalCaseCount());
            return model;
        }
    }
}
