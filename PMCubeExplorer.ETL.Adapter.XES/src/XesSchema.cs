using System.Collections.Generic;
using System.Linq;
using XesNet.Model;

namespace PMCubeExplorer.ETL.Adapter.XES
{
    /// <summary>
    /// The schema of a XES log: its global trace attributes (the case attributes) and global event
    /// attributes.
    /// </summary>
    public class XesSchema : IDataSourceSchema
    {
        public XesSchema(IXLog log)
        {
            CaseAttributes = log.GlobalTraceAttributes;
            EventAttributes = log.GlobalEventAttributes;
        }

        public IEnumerable<IXAttribute> CaseAttributes { get; private set; }

        public IEnumerable<IXAttribute> EventAttributes { get; private set; }

        /// <summary>
        /// Every case attribute may identify a case; each candidate wraps the very attribute of
        /// CaseAttributes, which XesMetadataExtractor compares by reference.
        /// </summary>
        public List<IDataSourceAttribute> CaseIdCandidates()
        {
            return CaseAttributes.Select(attribute => (IDataSourceAttribute)new XesAttribute(attribute)).ToList();
        }
    }
}
