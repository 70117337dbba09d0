using XesNet.Model;

namespace PMCubeExplorer.ETL.Adapter.XES
{
    /// <summary>
    /// A global attribute of a XES log, named by its key.
    /// </summary>
    public class XesAttribute : IDataSourceAttribute
    {
        public XesAttribute(IXAttribute attribute)
        {
            Attribute = attribute;
        }

        public IXAttribute Attribute { get; private set; }

        public string Name
        {
            get { return Attribute.Key; }
        }
    }
}
