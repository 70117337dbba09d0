/*
 * Turns an XES schema into cube metadata. Each case attribute other than the chosen case id
 * becomes a case dimension prefixed "c_". Each event attribute becomes an event dimension prefixed
 * "e_", except the timestamp key, which becomes a plain event-table column tagged with a Timestamp
 * concept. The fact, case and event tables then get the base class's default names and id columns,
 * dimension leaf levels are registered on their tables, and event-table columns get Min as their
 * aggregation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PMCubeExplorer.ETL.Adapter.XES.Properties;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.ETL;
using PMCubeExplorer.Metadata.Concept;
using XesNet.Model;

namespace PMCubeExplorer.ETL.Adapter.XES
{
    public class XesMetadataExtractor : AbstractMetadataExtractor
    {
        #region Fields

        /// <summary>
        /// Key of the XES time extension attribute; only event attributes with exactly this key go
        /// to HandleTimestamp.
        /// </summary>
        private static string XES_EXTENSION_TIMESTAMP = "time:timestamp";

        #endregion

        #region Methods

        /// <summary>
        /// Returns an empty container when the schema is not an XesSchema, otherwise delegates to
        /// the typed overload.
        /// </summary>
        public override MetadataContainer ExtractMetadata(IDataSourceSchema schema, IDataSourceAttribute caseId)
        {
            MetadataContainer result = new MetadataContainer();
            XesSchema xesSchema = schema as XesSchema;
            if (xesSchema != null)
            {
                result = ExtractMetadata(xesSchema, caseId as XesAttribute);
            }
            return result;
        }

        public MetadataContainer ExtractMetadata(XesSchema schema, XesAttribute caseId)
        {

            MetadataContainer result = new MetadataContainer();
            foreach (var attr in schema.CaseAttributes)
            {
                // != on interface types compares references, so the case-id attribute is skipped
                // only when it is the same object the schema holds.
                if (attr != caseId.Attribute)
                {
                    result.Cube.CaseDimensions.Add(AttributeToDimension(attr, "c_"));
                }
            }
            foreach (var attr in schema.EventAttributes)
            {
                if (attr.Key == XES_EXTENSION_TIMESTAMP)
                {
                    HandleTimestamp(result, attr);
                }
                else
                {
                    result.Cube.EventDimensions.Add(AttributeToDimension(attr, "e_"));
                }
            }

            result.Cube.FactTable.Name = AbstractMetadataExtractor.DEFAULT_TABLE_NAME_FACT;
            result.Cube.FactTable.Id = AbstractMetadataExtractor.DEFAULT_COLUMN_NAME_FACT_ID;


            result.Cube.CaseTable.FactId = AbstractMetadataExtractor.DEFAULT_COLUMN_NAME_FACT_ID;
            result.Cube.CaseTable.Id = AbstractMetadataExtractor.DEFAULT_COLUMN_NAME_CASE_ID;
            result.Cube.CaseTable.Name = AbstractMetadataExtractor.DEFAULT_TABLE_NAME_CASE;

            result.Cube.EventTable.CaseId = AbstractMetadataExtractor.DEFAULT_COLUMN_NAME_CASE_ID;
            result.Cube.EventTable.Id = AbstractMetadataExtractor.DEFAULT_COLUMN_NAME_EVENT_ID;
            result.Cube.EventTable.Name = AbstractMetadataExtractor.DEFAULT_TABLE_NAME_EVENT;

            // Case dimensions attach to the fact table and event dimensions to the event table,
            // each keyed by its leaf level's table name.
            foreach (Dimension dim in result.Cube.CaseDimensions)
            {
                DimensionLevel leaf = dim.Root.GetLeafLevel();
                result.Cube.FactTable.DimensionAttributes.Add(
                    new KeyValuePair<string, DimensionLevel>(leaf.TableInfo.Name, leaf));
            }

            foreach (Dimension dim in result.Cube.EventDimensions)
            {
                DimensionLevel leaf = dim.Root.GetLeafLevel();
                result.Cube.EventTable.DimensionAttributes.Add(
                    new KeyValuePair<string, DimensionLevel>(leaf.TableInfo.Name, leaf));
            }

            // Columns added by HandleTimestamp, such as the timestamp, get Min as their
            // aggregation.
            foreach (var att in result.Cube.EventTable.Attributes)
            {
                result.Cube.EventTable.AggregationFunctions.Add(new KeyValuePair<SimpleAttribute, string>(att, DefaultAggregationFuntions.Min));
            }
            return result;
        }

        private void HandleTimestamp(MetadataContainer metadata, IXAttribute attr)
        {
            // The timestamp becomes an event-table column rather than a dimension, and is paired
            // with a Timestamp concept in Semantics.
            SimpleAttribute attribute = new SimpleAttribute(ETLUtil.ConvertToDbColumnName(attr.Key));
            attribute.Type = GetTypeString(attr);
            metadata.Cube.EventTable.Attributes.Add(attribute);
            Timestamp timestamp = new Timestamp();
            timestamp.Format = "";
            metadata.Semantics.Add(new Tuple<IConcept, IAttribute>(timestamp, attribute));
        }

        private Dimension AttributeToDimension(IXAttribute attr, string prefix)
        {
            return base.AttributeToDimension(attr.Key, prefix, GetTypeString(attr));
        }

        /// <summary>
        /// Checks run in order and the first matching interface wins, e.g. a continuous attribute
        /// yields "System.Double", a discrete one "System.Int64", and anything unmatched yields
        /// "System.String".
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
            else
            {
                return typeof(String).ToString(); //if attribute is String or unknown
            }
        }
        #endregion
    }
}
