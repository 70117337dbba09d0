/*
 * Builds a four-trace XES log in memory and parses it through EventLogParser, both in full and
 * restricted to a range of trace names. The parsed attributes are compared with attributes built
 * by the registered factory, so the tests check both type and value. The last test passes the
 * parsed log to ProMiNET's Result and checks its maturity level under different analysis
 * parameters.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using FileEventLogImporter.Utils;
using ProMiNET.WorkflowAssistance.LogInspection;
using XesNet.Extension;
using XesNet.Factory;
using XesNet.Model;
using Xunit;

namespace PMCubeExplorer.Tests.Xes
{
    /// <summary>
    /// LogFileImporter names ContentControl and cannot load without WPF, so its imports are driven
    /// one level below, through the EventLogParser it calls; ProMiNET rates the parsed log.
    /// </summary>
    public class XesLogTests
    {
        /// <summary>
        /// Expected attributes come from the same factory the parser uses, so equality checks
        /// compare key, type and value.
        /// </summary>
        private static readonly IXFactory Factory = XFactoryRegistry.Instance.Current;

        // Four cases 1..4, each "register" then "pay", with string, int, date, float and boolean values.
        private static readonly string Xes =
            "<?xml version=\"1.0\" encoding=\"UTF-8\"?><log xes.version=\"1.0\" xmlns=\"http://www.xes-standard.org/\">" +
            "<extension name=\"Concept\" prefix=\"concept\" uri=\"http://www.xes-standard.org/concept.xesext\"/>" +
            "<extension name=\"Time\" prefix=\"time\" uri=\"http://www.xes-standard.org/time.xesext\"/>" +
            "<global scope=\"trace\"><string key=\"concept:name\" value=\"UNKNOWN\"/></global>" +
            "<global scope=\"event\"><string key=\"concept:name\" value=\"UNKNOWN\"/><date key=\"time:timestamp\" value=\"1970-01-01T00:00:00.000+00:00\"/></global>" +
            "<classifier name=\"Activity\" keys=\"concept:name\"/><string key=\"concept:name\" value=\"repair\"/>" +
            string.Concat(Enumerable.Range(1, 4).Select(i =>
                $"<trace><string key=\"concept:name\" value=\"{i}\"/><int key=\"amount\" value=\"-{i}\"/>" +
                $"<event><string key=\"concept:name\" value=\"register\"/><date key=\"time:timestamp\" value=\"2020-01-0{i}T10:00:00.000+01:00\"/>" +
                $"<float key=\"cost\" value=\"{i}.5\"/><boolean key=\"urgent\" value=\"true\"/></event>" +
                $"<event><string key=\"concept:name\" value=\"pay\"/><date key=\"time:timestamp\" value=\"2020-01-0{i}T12:00:00.000+01:00\"/>" +
                "<float key=\"cost\" value=\"0.25\"/><boolean key=\"urgent\" value=\"false\"/></event></trace>")) +
            "</log>";

        /// <summary>
        /// Each call returns a new stream that starts at the beginning, so every test parses the
        /// whole log.
        /// </summary>
        private static Stream XesFile()
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(Xes));
        }

        [Fact]
        public void ImportsXesLogWithTypedValuesUnderAGermanCulture()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // German formatting uses a decimal comma, so this checks that values such as "2.5" are
            // not parsed with the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                IXLog log = EventLogParser.GetCompleteLog(XesFile());

                Assert.Equal(4, log.Count);
                Assert.Equal("repair", log.Attributes["concept:name"].ToString());
                Assert.Equal(2, log.Extensions.Count);
                Assert.Equal(new[] { "concept:name" }, log.GlobalTraceAttributes.Select(a => a.Key));
                Assert.Equal(new[] { "concept:name", "time:timestamp" }, log.GlobalEventAttributes.Select(a => a.Key));
                Assert.Equal(new[] { "concept:name" }, log.Classifiers.Single().DefiningAttributeKeys);
                // Index 1 is case "2", so its amount is -2 and its first event has cost 2.5.
                IXTrace trace = log[1];
                Assert.Equal(Factory.CreateAttributeDiscrete("amount", -2, null), trace.Attributes["amount"]);
                Assert.Equal(2, trace.Count);
                IXAttributeDictionary first = trace[0].Attributes;
                Assert.Equal(Factory.CreateAttributeLiteral("concept:name", "register", null), first["concept:name"]);
                Assert.Equal("Concept", first["concept:name"].Extension.Name);
                // The file gives 10:00 at +01:00, which is 09:00 UTC; the parser is expected to
                // return it as a local DateTime, so the test passes in any time zone.
                Assert.Equal(Factory.CreateAttributeTimestamp("time:timestamp", new DateTimeOffset(2020, 1, 2, 9, 0, 0, TimeSpan.Zero).LocalDateTime, null), first["time:timestamp"]);
                Assert.Equal(Factory.CreateAttributeContinuous("cost", 2.5, null), first["cost"]);
                Assert.Equal(Factory.CreateAttributeBool("urgent", true, null), first["urgent"]);
            }
            finally
            {
                // Restores the culture so that tests running later on this thread are not
                // affected.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ImportsOnlyTheTracesFromLowerToUpperId()
        {
            IXAttribute lower = Factory.CreateAttributeLiteral("concept:name", "2", null);
            IXAttribute upper = Factory.CreateAttributeLiteral("concept:name", "3", null);

            // Traces whose concept:name falls between the bounds are kept, both bounds included;
            // cases "1" and "4" are dropped.
            IXLog log = EventLogParser.GetFilteredLog(XesFile(), lower, upper);

            Assert.Equal(new[] { "2", "3" }, log.Select(t => t.Attributes["concept:name"].ToString()));
            Assert.All(log, t => Assert.Equal(2, t.Count));
            // The filtered log keeps the header's single classifier.
            Assert.Single(log.Classifiers);
        }

        [Fact]
        public void RatesTheMaturityOfAnImportedLog()
        {
            IXLog log = EventLogParser.GetCompleteLog(XesFile());

            // Four traces are fewer than the default minimum of ten.
            Assert.Equal(MaturityLevel.One, new Result(log).MaturityLevel);
            var result = new Result(log, new LogAnalysisParameter(4, 4, 0, "Semantic", 50));
            // Globals and the classifier's keys fully covered, one trace variant, no semantic extension.
            Assert.Equal(MaturityLevel.Four, result.MaturityLevel);
            // Each of the four traces is register then pay, so there is only one variant.
            Assert.Equal(1, result.DifferentTraces);
            // Every event carries time:timestamp, so the global is fully covered.
            Assert.Equal(100, result.GlobalEventAttributes["time:timestamp"].Percentage);
            // Four traces with two events each give eight timestamp attributes under the time
            // extension.
            Assert.Equal(8, result.ExtensionFrequencies[XExtensionManager.Instance.GetByPrefix("time")]);
            // One variant in four traces is a ratio of 25, above a limit of 20.
            Assert.Equal(MaturityLevel.One, new Result(log, new LogAnalysisParameter(4, 4, 0, "Semantic", 20)).MaturityLevel);
        }
    }
}
