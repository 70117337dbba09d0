// Stands in for the XesNet library (event classifiers): only the members this project calls.
namespace XesNet.Classification
{
    public interface IXEventClassifier
    {
        string Name { get; }
        string[] DefiningAttributeKeys { get; }
    }

    /// <summary>
    /// Classifies events by the values of the given attribute keys.
    /// </summary>
    public class XEventAttributeClassifier : IXEventClassifier
    {
        public XEventAttributeClassifier(string pName, params string[] pDefiningAttributeKeys)
        {
            Name = pName;
            DefiningAttributeKeys = pDefiningAttributeKeys;
        }

        public string Name { get; private set; }
        public string[] DefiningAttributeKeys { get; private set; }
    }
}
