using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using PMCubeExplorer.Commons;
using PMCubeExplorer.ConformanceChecking;
using PMCubeExplorer.Consolidation;
using PMCubeExplorer.Database;
using PMCubeExplorer.DataSelection.Statistics;
using PMCubeExplorer.Diff;
using PMCubeExplorer.ETL.Adapter;
using PMCubeExplorer.EventLogAction;
using PMCubeExplorer.ProcessDiscovery;
using PMCubeExplorer.ProcessModel;
using PMCubeExplorer.Tests.Commons;
using PMCubeExplorer.TimeEnhancement;
using PMCubeExplorer.ViewModelConverter;
using PMCubeExplorer.VisualizationV3.Style;
using Xunit;

namespace PMCubeExplorer.Tests.MainV3
{
    public class PluginFolderTests
    {
        /// <summary>Plugins/ of the program's build output.</summary>
        private static readonly string Folder = typeof(PluginFolderTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
            .Single(attribute => attribute.Key == "MainV3PluginFolder").Value;

        /// <summary>Assemblies of the program's framework, Microsoft.WindowsDesktop.App, that plug-ins reference.</summary>
        private static readonly string[] WindowsDesktop =
        {
            "PresentationCore", "PresentationFramework", "System.Xaml", "WindowsFormsIntegration", "System.Configuration.ConfigurationManager",
            "System.Diagnostics.PerformanceCounter", "System.Security.Cryptography.Pkcs", "System.Security.Permissions"
        };

        /// <summary>The classes of an assembly exported as IPlugin, read from its metadata.</summary>
        private static IEnumerable<string> ExportedPlugins(MetadataReader reader)
        {
            foreach (var type in reader.TypeDefinitions.Select(reader.GetTypeDefinition))
            {
                foreach (var attribute in type.GetCustomAttributes().Select(reader.GetCustomAttribute).Where(item => item.Constructor.Kind == HandleKind.MemberReference))
                {
                    var parent = reader.GetMemberReference((MemberReferenceHandle)attribute.Constructor).Parent;
                    if (parent.Kind != HandleKind.TypeReference || reader.GetString(reader.GetTypeReference((TypeReferenceHandle)parent).Name) != "ExportAttribute")
                        continue;
                    var value = reader.GetBlobReader(attribute.Value);
                    value.ReadUInt16();
                    if (value.ReadSerializedString().StartsWith("PMCubeExplorer.Commons.Plugin.IPlugin,"))
                        yield return reader.GetString(type.Namespace) + "." + reader.GetString(type.Name);
                }
            }
        }

        [Fact]
        public void TheProgramsPluginFolderOffersEveryPluginKindTheWindowAsksForOnce()
        {
            var exports = new List<Tuple<string, string>>();
            var references = new HashSet<string>();
            foreach (var file in Directory.GetFiles(Folder, "*.dll"))
            {
                using (var pe = new PEReader(File.OpenRead(file)))
                {
                    var reader = pe.GetMetadataReader();
                    exports.AddRange(ExportedPlugins(reader).Select(name => Tuple.Create(file, name)));
                    references.UnionWith(reader.AssemblyReferences.Select(handle => reader.GetString(reader.GetAssemblyReference(handle).Name)));
                }
            }
            // each plug-in class once
            Assert.Equal(exports.Count, exports.Select(export => export.Item2).Distinct().Count());

            // the plug-ins' kinds, their classes loaded as the program's loader (MEF's AssemblyCatalog) loads the files
            var types = exports.Select(export => Type(export.Item1, export.Item2)).Where(type => type != null).ToList();
            Func<Type, string[]> kind = contract => types.Where(contract.IsAssignableFrom).Select(type => type.Name).OrderBy(name => name).ToArray();
            Assert.Equal(new[] { "ChangeTreeMinerPlugin", "FlexibleHeuristicsMinerPlugin", "FuzzyMinerPlugin", "InductiveMinerPlugin" }, kind(typeof(IProcessDiscoveryPlugin)));
            Assert.Equal(new[] { "PetriNetConformanceCheckingPlugin", "ProcessMapConformanceCheckingPlugin", "ProcessTreeConformanceCheckingPlugin" }, kind(typeof(IConformanceCheckingPlugin)));
            Assert.Equal(new[] { "ClusteringConsolidationPlugin" }, kind(typeof(IConsolidationPlugin)));
            Assert.Equal(new[] { "BetterSnapshotDiffPlugin", "LogDiffPlugin", "SnapshotDiffPlugin" }, kind(typeof(IDiffPlugin)));
            Assert.Equal(new[] { "MySqlConnectionProviderPlugin", "OracleConnectionProviderPlugin", "PostgreSqlConnectionProviderPlugin" }, kind(typeof(IDatabasePlugin)));
            Assert.Equal(new[] { "BravobexAdapterPlugin", "XESAdapterPlugin" }, kind(typeof(IAdapterPlugin)));
            Assert.Equal(new[] { "CausalNetViewModelConverterPlugin", "ChangeTreeViewModelConverterPlugin", "MergedATSViewModelConverterPlugin", "PetriNetViewModelConverterPlugin", "ProcessMapViewModelConverterPlugin" },
                kind(typeof(IViewModelConverterPlugin)));
            Assert.Equal(new[] { "MergedATSDiffStatusStyleOperationPlugin", "ProcessMapDiffStatusStyleOperationPlugin", "TimeDistanceStyleOperationPlugin" }, kind(typeof(IStyleOperationPlugin)));
            Assert.Equal(new[] { "EventsPerCaseStatisticsPlugin" }, kind(typeof(ILogStatisticsPlugin)));
            Assert.Equal(new[] { "RareTracesFilterPlugin" }, kind(typeof(IEventLogActionPlugin)));
            Assert.Equal(new[] { "CausalNetProcessModelPlugin", "ChangeTreePlugin", "PetriNetProcessModelPlugin", "ProcessMapProcessModelPlugin", "ProcessTreeProcessModelPlugin" },
                kind(typeof(IProcessModelPlugin)));
            Assert.Equal(new[] { "TimeEnhancementProcessMapPlugin" }, kind(typeof(ITimeEnhancementPlugin)));
            // the layout plug-in's class names WPF in its interface: here only its export is read
            Assert.Contains(exports, export => export.Item2 == "PMCubeExplorer.Visualization.ViewModel.ProcessMap.ProcessMapViewModelPlugin");

            // MEF itself, as the program runs it, lists the kinds whose assemblies hold no WPF type
            var host = new PluginHost();
            new MefPluginLoader(Folder).LoadPlugins(host);
            Assert.Equal(host.Plugins.Count, host.Plugins.Select(plugin => plugin.GetType()).Distinct().Count());
            foreach (var contract in new[] { typeof(IDiffPlugin), typeof(IConformanceCheckingPlugin), typeof(IViewModelConverterPlugin), typeof(IProcessModelPlugin), typeof(ITimeEnhancementPlugin) })
                Assert.Contains(host.Plugins, contract.IsInstanceOfType);

            // contracts load once: the folder shares with the program's folder only the two assemblies that hold
            // plug-ins besides contracts, and the loader takes the program's copy
            var program = Path.GetDirectoryName(Folder);
            Assert.Equal(new[] { "PMCubeExplorer.EventLogAction.dll", "PMCubeExplorer.LogStatistics.dll" },
                Directory.GetFiles(Folder).Select(Path.GetFileName).Where(name => File.Exists(Path.Combine(program, name))).OrderBy(name => name));
            Assert.Same(typeof(IEventLogActionPlugin).Assembly, new AssemblyCatalog(Path.Combine(Folder, "PMCubeExplorer.EventLogAction.dll")).Assembly);

            // what the plug-ins need (Npgsql, MySql.Data, Oracle's provider and theirs) is next to them, in the program's
            // folder or in its frameworks; Oracle's optional cloud, Kerberos and config-file extensions are not shipped
            var framework = Path.GetDirectoryName(typeof(object).Assembly.Location);
            Assert.All(references.Where(name => !WindowsDesktop.Contains(name) && !new[] { Folder, program, framework }.Any(folder => File.Exists(Path.Combine(folder, name + ".dll")))),
                name => Assert.StartsWith("Oracle.ManagedDataAccess.", name));
        }

        private static Type Type(string file, string name)
        {
            try
            {
                return new AssemblyCatalog(file).Assembly.GetType(name, true);
            }
            catch (FileNotFoundException)
            {
                return null;
            }
        }
    }
}
