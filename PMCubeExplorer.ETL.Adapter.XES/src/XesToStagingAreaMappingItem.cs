/*
 * Mapping item that ties one XES attribute to a staging-area column and records whether the
 * attribute sits on the log, case or event level. Both properties raise property-changed
 * notifications when set.
 */
using PMCubeExplorer.ETL.UI.Adapter;
using XesNet.Model;

namespace PMCubeExplorer.ETL.Adapter.XES
{
    public class XesToStagingAreaMappingItem : DataSourceToStagingAreaMappingItem
    {
        #region Fields

        private IXAttribute _DataSourceAttribute;
        private string _AttributeLevel;

        #endregion

        #region Constants

        /// <summary>
        /// The level names are compared as plain strings, e.g. by XesInitializer when building
        /// column names and by XesReader when choosing trace or event values.
        /// </summary>
        public static string LogLevel
        {
            get { return "Log"; }
        }

        public static string CaseLevel
        {
            get { return "Case"; }
        }

        public static string EventLevel
        {
            get { return "Event"; }
        }

        #endregion

        #region Properties

        public IXAttribute DataSourceAttribute
        {
            get { return _DataSourceAttribute; }
            set { _DataSourceAttribute = value; OnPropertyChanged("DataSourceAttribute"); }
        }

        public string AttributeLevel
        {
            get { return _AttributeLevel; }
            set { _AttributeLevel = value; OnPropertyChanged("AttributeLevel"); }
        }

        #endregion

        #region Constructors

        public XesToStagingAreaMappingItem(IXAttribute attribute, string attributeLevel)
            : base()
        {
            DataSourceAttribute = attribute;
            AttributeLevel = attributeLevel;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The source name is the attribute's key, which XesReader uses to look up the value in
        /// each trace or event.
        /// </summary>
        public override string DataSourceItemName
        {
            get { return DataSourceAttribute.Key; }
        }

        #endregion
    }
}
