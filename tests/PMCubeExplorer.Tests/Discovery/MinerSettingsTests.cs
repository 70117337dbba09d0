using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using PMCubeExplorer.ProcessDiscovery;
using PMCubeExplorer.ProcessDiscovery.FuzzyMiner;
using PMCubeExplorer.ProcessDiscovery.FuzzyMiner.Metric;
using Xunit;

namespace PMCubeExplorer.Tests.Discovery
{
    public class MinerSettingsTests
    {
        [Fact]
        public void MinerSettingsAreSavedAndLoadedWithThePluginsSettingsType()
        {
            var plugin = MinerPlugins.Get("Fuzzy Miner");
            var settings = MinerPlugins.FuzzySettings();
            settings.EdgeCutoff = 0.35;
            // as the program's Serializer: the known types are every discovery plug-in's serialization types
            var knownTypes = MinerPlugins.All.SelectMany(item => item.SerializationTypes).ToList();
            var file = Path.GetTempFileName();
            try
            {
                using (var stream = File.Open(file, FileMode.Create))
                {
                    new DataContractSerializer(settings.GetType(), knownTypes).WriteObject(stream, settings);
                }
                AbstractMinerSettings loaded;
                using (var stream = File.Open(file, FileMode.Open))
                {
                    loaded = (AbstractMinerSettings)new DataContractSerializer(plugin.SettingsType, knownTypes).ReadObject(stream);
                }

                var fuzzy = Assert.IsType<FuzzyMinerSettings>(loaded);
                Assert.Equal(0.35, fuzzy.EdgeCutoff);
                Assert.Equal(0.75, fuzzy.UtilityRatio);
                Assert.Equal(new[] { "Frequency Significance", "Frequency Significance", "Proximity Correlation" },
                    new IMetricPlugin[] { fuzzy.UnarySignificance, fuzzy.BinarySignificance, fuzzy.BinaryCorrelation }.Select(metric => metric.Name));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
