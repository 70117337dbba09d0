/*
 * Checks the built program's plug-in folder and output files against what the running program
 * needs. The first test reads each plug-in DLL's metadata without loading it, collecting the
 * classes exported under the IPlugin contract and every referenced assembly name. It then loads
 * those classes through MEF to group them by plug-in interface, runs the program's own loader, and
 * checks which files the folder shares with the program folder and that every reference resolves.
 * The second test opens the WPF resource tables (.g.resources) of several assemblies in separate
 * load contexts and checks that themes, templates and icons are present, plus the main assembly's
 * link time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Resources;
using System.Runtime.Loader;
using System.Text;
using System.Text.RegularExpressions;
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
            // A type with several matching Export attributes yields its name once per attribute,
            // which the first test's uniqueness check then rejects.
            foreach (var type in reader.TypeDefinitions.Select(reader.GetTypeDefinition))
            {
                // Only constructors given as member references are kept, that is attribute types
                // defined in another assembly; an attribute declared in the scanned assembly
                // itself has a method-definition constructor and is skipped.
                foreach (var attribute in type.GetCustomAttributes().Select(reader.GetCustomAttribute).Where(item => item.Constructor.Kind == HandleKind.MemberReference))
                {
                    var parent = reader.GetMemberReference((MemberReferenceHandle)attribute.Constructor).Parent;
                    // The attribute type is matched by simple name only, so an ExportAttribute
                    // from any namespace passes.
                    if (parent.Kind != HandleKind.TypeReference || reader.GetString(reader.GetTypeReference((TypeReferenceHandle)parent).Name) != "ExportAttribute")
                        continue;
                    var value = reader.GetBlobReader(attribute.Value);
                    // An attribute blob begins with a two-byte prolog before the fixed constructor
                    // arguments, so it is skipped.
                    value.ReadUInt16();
                    // A Type argument is stored as the type's name followed by a comma and its
                    // assembly, so the trailing comma stops a longer name such as IPluginX from
                    // matching.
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
                // ExportedPlugins is lazy; AddRange enumerates it inside this using, which matters
                // because the MetadataReader reads from the PEReader's memory.
                using (var pe = new PEReader(File.OpenRead(file)))
                {
                    var reader = pe.GetMetadataReader();
                    exports.AddRange(ExportedPlugins(reader).Select(name => Tuple.Create(file, name)));
                    // Only simple names are kept, so two versions of one assembly count as a
                    // single reference.
                    references.UnionWith(reader.AssemblyReferences.Select(handle => reader.GetString(reader.GetAssemblyReference(handle).Name)));
                }
            }
            // each plug-in class once
            Assert.Equal(exports.Count, exports.Select(export => export.Item2).Distinct().Count());

            // the plug-ins' kinds, their classes loaded as the program's loader (MEF's AssemblyCatalog) loads the files
            var types = exports.Select(export => Type(export.Item1, export.Item2)).Where(type => type != null).ToList();
            // Yields the sorted simple names of loaded classes assignable to the contract; a class
            // for which Type returned null never appears here.
            Func<Type, string[]> kind = contract => types.Where(contract.IsAssignableFrom).Select(type => type.Name).OrderBy(name => name).ToArray();
            // Each of these asserts fixes the complete set of implementations of one interface, so
            // adding, removing or renaming a plug-in class means updating the matching array.
            Assert.Equal(new[] { "ChangeTreeMinerPlugin", "FlexibleHeuristicsMinerPlugin", "FuzzyMinerPlugin", "InductiveMinerPlugin" }, kind(typeof(IProcessDiscoveryPlugin)));
            Assert.Equal(new[] { "PetriNetConformanceCheckingPlugin", "ProcessMapConformanceCheckingPlugin", "ProcessTreeConformanceCheckingPlugin" }, kind(typeof(IConformanceCheckingPlugin)));
            Assert.Equal(new[] { "ClusteringConsolidationPlugin" }, kind(typeof(IConsolidationPlugin)));
            Assert.Equal(new[] { "BetterSnapshotDiffPlugin", "LogDiffPlugin", "SnapshotDiffPlugin" }, kind(typeof(IDiffPlugin)));
            Assert.Equal(new[] { "MySqlConnectionProviderPlugin", "OracleConnectionProviderPlugin", "PostgreSqlConnectionProviderPlugin" }, kind(typeof(IDatabasePlugin)));
            Assert.Equal(new[] { "CsvAdapterPlugin", "XESAdapterPlugin" }, kind(typeof(IAdapterPlugin)));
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
            // Each plug-in type may appear at most once among the instances the loader created.
            Assert.Equal(host.Plugins.Count, host.Plugins.Select(plugin => plugin.GetType()).Distinct().Count());
            foreach (var contract in new[] { typeof(IDiffPlugin), typeof(IConformanceCheckingPlugin), typeof(IViewModelConverterPlugin), typeof(IProcessModelPlugin), typeof(ITimeEnhancementPlugin) })
                Assert.Contains(host.Plugins, contract.IsInstanceOfType);

            // contracts load once: the folder shares with the program's folder only the two assemblies that hold
            // plug-ins besides contracts, and the loader takes the program's copy
            var program = Path.GetDirectoryName(Folder);
            // The program folder is the plug-in folder's parent; exactly these two files may exist
            // in both.
            Assert.Equal(new[] { "PMCubeExplorer.EventLogAction.dll", "PMCubeExplorer.LogStatistics.dll" },
                Directory.GetFiles(Folder).Select(Path.GetFileName).Where(name => File.Exists(Path.Combine(program, name))).OrderBy(name => name));
            // The catalog for the plug-in folder's copy must return the very Assembly object the
            // test already holds for the contract, so contract types keep one identity.
            Assert.Same(typeof(IEventLogActionPlugin).Assembly, new AssemblyCatalog(Path.Combine(Folder, "PMCubeExplorer.EventLogAction.dll")).Assembly);

            // what the plug-ins need (Npgsql, MySql.Data, Oracle's provider and theirs) is next to them, in the program's
            // folder or in its frameworks; Oracle's optional cloud, Kerberos and config-file extensions are not shipped
            var framework = Path.GetDirectoryName(typeof(object).Assembly.Location);
            // A reference is unresolved when it is not in WindowsDesktop and no DLL of that name
            // exists in the plug-in, program or runtime folder; each unresolved name must begin
            // with "Oracle.ManagedDataAccess.", and an empty set passes.
            Assert.All(references.Where(name => !WindowsDesktop.Contains(name) && !new[] { Folder, program, framework }.Any(folder => File.Exists(Path.Combine(folder, name + ".dll")))),
                name => Assert.StartsWith("Oracle.ManagedDataAccess.", name));
        }

        [Fact]
        public void TheProgramsAssembliesHoldEveryResourceTheCodeLoadsByName()
        {
            // Keys of the table below are paths relative to this folder, which is why the layout
            // plug-in carries its "Plugins/" prefix.
            var program = Path.GetDirectoryName(Folder);
            var expected = new Dictionary<string, string[]>
            {
                // the themes that give ProgressIndicator and the stand-ins' controls their templates
                ["PMCubeExplorer.Commons.UI.dll"] = new[] { "themes/generic.baml" },
                ["Fluent.dll"] = new[] { "themes/generic.baml" },
                ["Xceed.Wpf.Toolkit.dll"] = new[] { "themes/generic.baml" },
                // GSViewModel's edge template, the process map nodes' templates and the edge panel that DefaultEdge merges
                ["PMCubeExplorer.VisualizationV3.dll"] = new[] { "viewmodel/defaultedge.baml", "viewmodel/processmap/resources/nodes.baml", "viewmodel/processmap/resources/perspectivespanel.baml" },
                // PMCubeExplorer.Visualization.ViewModel.ProcessMap's edge templates ("Resources/" + DictName)
                ["Plugins/PMCubeExplorer.Visualization.ViewModel.ProcessMap.dll"] = new[] { "resources/edge.baml" },
                // App.xaml's StartupUri
                ["PMCubeExplorer.MainV3.dll"] = new[] { "mainwindow.baml" },
            };
            var resources = expected.Keys.ToDictionary(file => file, file => Resources(Path.Combine(program, file)));
            // Assert.Subset passes when every expected name is among the assembly's resources;
            // extra resources are allowed.
            Assert.All(expected, entry => Assert.Subset(resources[entry.Key], entry.Value.ToHashSet()));

            // every icon path that the built main window names, relative to the window
            var mainAssembly = new AssemblyLoadContext(null, true).LoadFromAssemblyPath(Path.Combine(program, "PMCubeExplorer.MainV3.dll"));
            var baml = new MemoryStream();
            using (var reader = new ResourceReader(mainAssembly.GetManifestResourceStream("PMCubeExplorer.MainV3.g.resources")))
            {
                // BAML is binary; its bytes are scanned as text only to find embedded path
                // strings.
                reader.GetResourceData("mainwindow.baml", out _, out var data);
                baml.Write(data);
            }
            // Matches an Images/ or Resources/ folder and a name of word characters and commas
            // ending in .ico, lowercased to match the lowercase resource keys.
            var icons = Regex.Matches(Encoding.UTF8.GetString(baml.ToArray()), @"(Images|Resources)/[\w,]+\.ico").Select(match => match.Value.ToLowerInvariant()).ToList();
            // Repeats count, so the same icon named twice adds two; changing the window's icon
            // references changes this number.
            Assert.Equal(21, icons.Count);
            Assert.Subset(resources["PMCubeExplorer.MainV3.dll"], icons.ToHashSet());

            // the log configuration that the start reads beside the program, and the About dialog's link time (not deterministic)
            Assert.True(File.Exists(Path.Combine(program, "Log4Net.config")));
            using var pe = new PEReader(File.OpenRead(Path.Combine(program, "PMCubeExplorer.MainV3.dll")));
            // The COFF TimeDateStamp is taken as unsigned seconds since the Unix epoch, so a value
            // above int.MaxValue does not turn negative.
            var linked = DateTimeOffset.FromUnixTimeSeconds((uint)pe.PEHeaders.CoffHeader.TimeDateStamp);
            // Build output linked more than 30 days ago, or stamped with a value that is not a
            // link time, fails here.
            Assert.InRange(linked, DateTimeOffset.UtcNow.AddDays(-30), DateTimeOffset.UtcNow.AddMinutes(1));
        }

        /// <summary>The names in the assembly's WPF resources (.g.resources).</summary>
        private static HashSet<string> Resources(string file)
        {
            // A null name and isCollectible true give each call its own context, so the same file
            // read twice is loaded twice rather than reused.
            var assembly = new AssemblyLoadContext(null, true).LoadFromAssemblyPath(file);
            using var reader = new ResourceReader(assembly.GetManifestResourceStream(assembly.GetName().Name + ".g.resources"));
            return reader.Cast<DictionaryEntry>().Select(entry => (string)entry.Key).ToHashSet();
        }

        /// <summary>
        /// Returns null only on FileNotFoundException while loading the file or resolving the
        /// class, which drops classes whose dependencies cannot be found; a name absent from the
        /// assembly still throws, and other exceptions propagate.
        /// </summary>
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
