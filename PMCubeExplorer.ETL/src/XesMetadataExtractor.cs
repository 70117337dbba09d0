/*
 * Builds cube metadata for an XES log from its declared global attributes alone, without reading
 * any trace or event. ExtractMetadata turns each global attribute into a one-level dimension
 * through AttributeToDimension, which derives the type string and the dimension table name, or
 * sends the timestamp to HandleTimestamp. It then sets fixed table and key column names: the case
 * table carries fact_id and the event table carries case_id as their link columns. Finally it
 * links every dimension's leaf level to the fact table or event table, picks a default classifier
 * and gives each event table attribute the Min aggregation.
 */
using PMCubeExplorer.Metadata;
using PMCubeExplorer.Metadata.Concept;
using System;
using System.Collections.Generic;
using System.Linq;
using XesNet.Classification;
using XesNet.Model;

namespace PMCubeExplorer.ETL
{
    public class XesMetadataExtractor
    {

        /// <summary>
        /// Column names shared by every dimension table, followed by the key column names of the
        /// fact, case and event tables.
        /// </summary>
        private static String DEFAULT_COLUMN_NAME_VALUE = "value";
        private static String DEFAULT_COLUMN_NAME_ID = "id";
        private static String DEFAULT_COLUMN_NAME_DESCRIPTION = "description";
        private static String DEFAULT_COLUMN_NAME_FACT_ID = "fact_id";
        private static String DEFAULT_COLUMN_NAME_CASE_ID = "case_id";
        private static String DEFAULT_COLUMN_NAME_EVENT_ID = "event_id";

        private static String DEFAULT_TABLE_NAME_FACT = "fact_table";
        private static String DEFAULT_TABLE_NAME_CASE = "case_table";
        private static String DEFAULT_TABLE_NAME_EVENT = "event_table";

        private static String XES_EXTENSION_TIMESTAMP = "time:timestamp";
        private static String XES_EXTENSION_CONCEPT_NAME = "concept:name";

        /// <summary>
        /// Global trace attributes become case dimensions, except the trace's concept:name, which
        /// names the case (its case id), and global event attributes become event dimensions,
        /// except the timestamp, which becomes the ordering attribute instead.
        /// </summary>
        public MetadataContainer ExtractMetadata(IXLog xLog)
        {
            var metadata = new MetadataContainer();

            // The "c_" prefix keeps case dimension tables apart from event dimension tables with
            // the same key.
            foreach (var attr in xLog.GlobalTraceAttributes.Where(attr => attr.Key != XES_EXTENSION_CONCEPT_NAME))
            {
                metadata.Cube.CaseDimensions.Add(AttributeToDimension(attr, "c_"));
            }

            foreach (var attr in xLog.GlobalEventAttributes)
            {
                // Only the exact key time:timestamp becomes the ordering attribute; any other date
                // attribute becomes an ordinary event dimension typed DateTime.
                if (attr.Key == XES_EXTENSION_TIMESTAMP)
                {
                    HandleTimestamp(metadata, attr);
                }
                else
                {
                    metadata.Cube.EventDimensions.Add(AttributeToDimension(attr, "e_"));
                }
            }

            metadata.Cube.FactTable.Name = DEFAULT_TABLE_NAME_FACT;
            metadata.Cube.FactTable.Id = DEFAULT_COLUMN_NAME_FACT_ID;

            metadata.Cube.CaseTable.FactId = DEFAULT_COLUMN_NAME_FACT_ID;
            metadata.Cube.CaseTable.Id = DEFAULT_COLUMN_NAME_CASE_ID;
            metadata.Cube.CaseTable.Name = DEFAULT_TABLE_NAME_CASE;

            metadata.Cube.EventTable.CaseId = DEFAULT_COLUMN_NAME_CASE_ID;
            metadata.Cube.EventTable.Id = DEFAULT_COLUMN_NAME_EVENT_ID;
            metadata.Cube.EventTable.Name = DEFAULT_TABLE_NAME_EVENT;

            // Case dimensions attach to the fact table and event dimensions to the event table,
            // each keyed by the dimension table name of its leaf level.
            foreach (var dimension in metadata.Cube.CaseDimensions)
            {
                DimensionLevel level = dimension.Root.GetLeafLevel();
                metadata.Cube.FactTable.DimensionAttributes.Add(new KeyValuePair<string,DimensionLevel>(level.TableInfo.Name, level));
            }

            foreach (var dimension in metadata.Cube.EventDimensions)
            {
                DimensionLevel level = dimension.Root.GetLeafLevel();
                metadata.Cube.EventTable.DimensionAttributes.Add(new KeyValuePair<string, DimensionLevel>(level.TableInfo.Name, level));
            }

            {
                // Only the log's first classifier and its first defining key count; the default
                // stays unset unless an event dimension has that exact raw key, so a classifier on
                // time:timestamp finds none.
                IXEventClassifier classifier = xLog.Classifiers.FirstOrDefault();
                {

                    if (classifier != null)
                    {
                        var attributeKey = classifier.DefiningAttributeKeys.FirstOrDefault();
                        if (attributeKey != null)
                        { 
                            var dim = metadata.Cube.EventDimensions.FirstOrDefault(d => d.Name == attributeKey);

                            if (dim != null)
                            {
                                metadata.Cube.EventTable.DefaultClassifierAttribute = dim;
                            }
                        }
                    }

                    // At this point the event table's attributes are whatever HandleTimestamp
                    // added, that is the timestamp column if the log declared one.
                    foreach (var attribute in metadata.Cube.EventTable.Attributes)
                    {
                        metadata.Cube.EventTable.AggregationFunctions.Add(new KeyValuePair<SimpleAttribute, string>(attribute, DefaultAggregationFuntions.Min));
                    }
                    return metadata;
                }
            }
            
        }

        private void HandleTimestamp(MetadataContainer metadata, IXAttribute attr)
        {
            // The column name passes through ConvertToDbColumnName, while the type is always the
            // DateTime string for a timestamp attribute.
            var attribute = new SimpleAttribute(ETLUtil.ConvertToDbColumnName(attr.Key)) { Type = GetTypeString(attr) };

            metadata.Cube.EventTable.Attributes.Add(attribute);
            metadata.Cube.EventTable.OrderingAttribute = attribute;
            
            var timestampSemantic = new Timestamp();
            timestampSemantic.Format = "";

            // Records in Semantics that this column carries the Timestamp concept.
            metadata.Semantics.Add(new Tuple<IConcept, IAttribute>(timestampSemantic, attribute));
        }

        private Dimension AttributeToDimension(IXAttribute attr, String prefix)
        {
            // The dimension and its level keep the raw XES key as their name; only the table name
            // is sanitized.
            var dim = new Dimension { Name = attr.Key, Type = GetTypeString(attr) };

            var level = new DimensionLevel(dim) { Name = attr.Key };

            // Each XES attribute yields exactly one level under the root, with fixed id, value and
            // description columns.
            dim.Root.AddChild(level);

            level.TableInfo.Description = DEFAULT_COLUMN_NAME_DESCRIPTION;
            level.TableInfo.Id = DEFAULT_COLUMN_NAME_ID;
            level.TableInfo.Name = DeriveDimensionTableName(level, prefix);
            level.TableInfo.Value = DEFAULT_COLUMN_NAME_VALUE;

            return dim;
        }

        /// <summary>
        /// Spaces and colons become underscores, and the prefix tells case from event dimensions, so
        /// the event attribute "concept:name" maps to "dim_e_concept_name". Different keys can map
        /// to the same name, such as "a b" and "a:b".
        /// </summary>
        private String DeriveDimensionTableName(DimensionLevel level, String prefix)
        {
            return String.Format("dim_{0}{1}", prefix, level.Name.Replace(" ", "_").Replace(":", "_"));
        }

        /// <summary>
        /// Type strings are full CLR names, so a discrete attribute gives "System.Int64"; literal
        /// and other attribute kinds fall back to "System.String".
        /// </summary>
        private string GetTypeString(IXAttribute attr)
        {
            if (attr is IXAttributeTimestamp)
            {
                return typeof(DateTime).ToString();
            }
            else if (attr is IXAttributeBool)
            {
                return typeof(bool).ToString();
            }
            else if (attr is IXAttributeContinuous)
            {
                return typeof(double).ToString();
            }
            else if (attr is IXAttributeDiscrete)
            {
                return typeof(Int64).ToString();
            }
            return typeof(string).ToString();
        }
    }
}
