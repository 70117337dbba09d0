// Stands in for the XesNet library (XES event-log model): only the members this project calls.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using XesNet.Classification;
using XesNet.Extension;

namespace XesNet.Model
{
    public interface IXAttributeDictionary : IDictionary<string, IXAttribute>
    {
    }

    public interface IXAttributable
    {
        IXAttributeDictionary Attributes { get; set; }
    }

    /// <summary>
    /// A keyed, typed value; its Attributes hold the nested meta-attributes.
    /// </summary>
    public interface IXAttribute : IXAttributable
    {
        string Key { get; }
        XExtension Extension { get; }
    }

    public interface IXAttributeLiteral : IXAttribute
    {
    }

    public interface IXAttributeBool : IXAttribute
    {
    }

    public interface IXAttributeContinuous : IXAttribute
    {
    }

    public interface IXAttributeDiscrete : IXAttribute
    {
    }

    public interface IXAttributeTimestamp : IXAttribute
    {
    }

    public interface IXEvent : IXAttributable
    {
    }

    public interface IXTrace : IList<IXEvent>, IXAttributable
    {
    }

    public interface IXLog : IList<IXTrace>, IXAttributable
    {
        HashSet<XExtension> Extensions { get; }
        List<IXEventClassifier> Classifiers { get; }
        Collection<IXAttribute> GlobalTraceAttributes { get; }
        Collection<IXAttribute> GlobalEventAttributes { get; }
    }
}
