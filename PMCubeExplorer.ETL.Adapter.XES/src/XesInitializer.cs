/*
 * Builds the default staging-area mapping for an XES file. The file is parsed by XesReader, and
 * each global trace attribute and each global event attribute becomes one preselected mapping item
 * with a string database column. Case items are added before event items, so the item order
 * follows that split.
 */
using System;
using System.Collections.Generic;
using XesNet.Model;
using PMCubeExplorer.ETL.UI.Adapter;
using PMCubeExplorer.Database;
using PMCubeExplorer.ETL.Adapter.XES.Properties;
using PMCubeExplorer.ETL;

namespace PMCubeExplorer.ETL.Adapter.XES
{
    public class XesInitializer : IMappingEditorInitializer
    {
        public IDataSourceToStagingAreaMapping InitMapping(string filePath, IDataSourceOptions options, DatabaseFormatter formatter)
        {
            XesReader reader = new XesReader(filePath);
            return InitViewModel(reader.Log.GlobalTraceAttributes, reader.Log.GlobalEventAttributes, formatter);
        }

        private DataSourceToStagingAreaMapping InitViewModel(IEnumerable<IXAttribute> caseAttributes, IEnumerable<IXAttribute> eventAttributes, DatabaseFormatter formatter)
        {
            DataSourceToStagingAreaMapping result = new DataSourceToStagingAreaMapping();
            AddMappingItem(caseAttributes, result, XesToStagingAreaMappingItem.CaseLevel, formatter);
            AddMappingItem(eventAttributes, result, XesToStagingAreaMappingItem.EventLevel, formatter);
            return result;
        }

        private static void AddMappingItem(IEnumerable<IXAttribute> attributes, DataSourceToStagingAreaMapping dataSourceMapping, string attributeLevel, DatabaseFormatter formatter)
        {
            foreach (var attr in attributes)
            {
                XesToStagingAreaMappingItem item = new XesToStagingAreaMappingItem(attr, attributeLevel);
                item.IsSelected = true;
                // The column name joins the level and the attribute key before
                // ETLUtil.ConvertToDbColumnName adjusts it, e.g. level "Case" and key
                // "concept:name" give "Case_concept:name". Every column gets the formatter's type
                // for System.String, whatever the XES attribute type.
                item.DatabaseAttribute = new DatabaseAttribute(ETLUtil.ConvertToDbColumnName(attributeLevel + "_" + attr.Key),
                    formatter.GetDatabaseType(typeof(String).ToString()), false, false);
                dataSourceMapping.Items.Add(item);
            }
        }
    }
}
