/*
 * Gathers the raw attribute values of an XES log that belong to the cube's case and event
 * dimensions, keyed by dimension name. ExtractDimensionValues resets every result dictionary,
 * opens one list per case dimension and per event dimension, then walks the traces, reporting
 * progress once per trace. Trace attributes go to the case lists and each event's attributes go to
 * the event lists. Other helpers number distinct values per dimension through a per-dimension
 * counter, and they need the matching dictionaries seeded first.
 */
using PMCubeExplorer.Commons.UI.Controls;
using PMCubeExplorer.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;
using XesNet.Model;

namespace PMCubeExplorer.ETL
{
    [Obsolete]
    public class XesDimensionValueExtractor
    {
        /// <summary>
        /// Maps each dimension to its distinct values, each paired with the id NextId handed out,
        /// so ids start at 1 per dimension.
        /// </summary>
        public Dictionary<Dimension, Dictionary<Object, int>> DimensionValues { get; set; }
        private Dictionary<Dimension, int> Count { get; set; }

        public Dictionary<String, List<Object>> CaseDimensionValues { get; set; }
        public Dictionary<String, List<Object>> EventDimensionValues { get; set; }
        
        public void ExtractDimensionValues(MetadataContainer metadata, IXLog xLog, ProgressIndicator progress)
        {
            DimensionValues = new Dictionary<Dimension, Dictionary<Object, int>>();
            CaseDimensionValues = new Dictionary<string, List<object>>();
            EventDimensionValues = new Dictionary<string, List<object>>();
            Count = new Dictionary<Dimension, int>();

            foreach (var dimension in metadata.Cube.CaseDimensions)
            {
                // Dictionary.Add throws ArgumentException if two case dimensions share a name, and
                // the same holds for event dimensions below.
                CaseDimensionValues.Add(dimension.Name, new List<object>());
            }

            foreach (var dimension in metadata.Cube.EventDimensions)
            {
                EventDimensionValues.Add(dimension.Name, new List<object>());
            }

            // Counting starts at 1, so the first trace reports "trace #1".
            int cnt = 1;
            foreach (var trace in xLog)
            {
                progress.ReportProgress(String.Format("trace #{0}", cnt));
                cnt++;
                CollectValues3(trace.Attributes, CaseDimensionValues);

                foreach (var evt in trace)
                {
                    CollectValues3(evt.Attributes, EventDimensionValues);
                }
            }
        }

        /// <summary>
        /// Keeps every occurrence, so a value seen in three traces appears three times; attribute
        /// keys that name no dimension are ignored.
        /// </summary>
        private void CollectValues3(IXAttributeDictionary attributes, Dictionary<String, List<Object>> dictionary)
        {
            foreach (var key in attributes.Keys)
            {
                if (dictionary.ContainsKey(key))
                {
                    dictionary[key].Add(attributes[key]);
                }
            }
        }

        private void CollectValue(Dimension dim, IXAttributeDictionary attributes)
        {
            if (attributes.ContainsKey(dim.Name))
            {
                var value = attributes[dim.Name];

                // DimensionValues[dim] must already exist (see InitDictionaries), or the indexer
                // throws KeyNotFoundException.
                if (!DimensionValues[dim].ContainsKey(value))
                {
                    DimensionValues[dim].Add(value, NextId(dim));
                }
            }
        }

        private void CollectValue2(Dimension dim, IXAttributeDictionary attributes)
        {
            if (attributes.ContainsKey(dim.Name))
            {
                var value = attributes[dim.Name];

                // List.Contains makes this a linear scan per value, and it needs a list for
                // dim.Name, which only case dimensions get.
                if (!CaseDimensionValues[dim.Name].Contains(value))
                {
                    CaseDimensionValues[dim.Name].Add(value);
                }
            }
        }

        private void InitDictionaries(IEnumerable<Dimension> dimensions)
        {
            foreach (var dimension in dimensions)
            {
                DimensionValues.Add(dimension, new Dictionary<Object, int>());
            }
        }

        private void InitCount(IEnumerable<Dimension> dimensions)
        {
            foreach (var dimension in dimensions)
            {
                Count.Add(dimension, 0);
            }
        }

        /// <summary>
        /// Needs Count[dim] seeded by InitCount; with a count of 0 it stores and returns 1, then 2
        /// on the next call.
        /// </summary>
        private int NextId(Dimension dim)
        {
            var x = Count[dim];
            Count[dim] = ++x;
            return x;
        }
    }
}
