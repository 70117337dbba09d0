// Stands in for the XesNet library (model factory): only the members this project calls.
using System;
using XesNet.Extension;
using XesNet.Model;
using XesNet.Model.Impl;

namespace XesNet.Factory
{
    public interface IXFactory
    {
        IXEvent CreateEvent(IXAttributeDictionary pAttributes);
        IXTrace CreateTrace(IXAttributeDictionary pAttributes);
        IXAttributeLiteral CreateAttributeLiteral(string pKey, string pValue, XExtension pExtension);
        IXAttributeBool CreateAttributeBool(string pKey, bool pValue, XExtension pExtension);
        IXAttributeContinuous CreateAttributeContinuous(string pKey, double pValue, XExtension pExtension);
        IXAttributeDiscrete CreateAttributeDiscrete(string pKey, long pValue, XExtension pExtension);
        IXAttributeTimestamp CreateAttributeTimestamp(string pKey, DateTime pValue, XExtension pExtension);
    }

    /// <summary>
    /// Creates the in-memory model classes of XesNet.Model.Impl.
    /// </summary>
    public class XFactoryNaive : IXFactory
    {
        public IXEvent CreateEvent(IXAttributeDictionary pAttributes) { return new XEvent(pAttributes); }
        public IXTrace CreateTrace(IXAttributeDictionary pAttributes) { return new XTrace(pAttributes); }
        public IXAttributeLiteral CreateAttributeLiteral(string pKey, string pValue, XExtension pExtension) { return new XAttributeLiteral(pKey, pValue, pExtension); }
        public IXAttributeBool CreateAttributeBool(string pKey, bool pValue, XExtension pExtension) { return new XAttributeBool(pKey, pValue, pExtension); }
        public IXAttributeContinuous CreateAttributeContinuous(string pKey, double pValue, XExtension pExtension) { return new XAttributeContinuous(pKey, pValue, pExtension); }
        public IXAttributeDiscrete CreateAttributeDiscrete(string pKey, long pValue, XExtension pExtension) { return new XAttributeDiscrete(pKey, pValue, pExtension); }
        public IXAttributeTimestamp CreateAttributeTimestamp(string pKey, DateTime pValue, XExtension pExtension) { return new XAttributeTimestamp(pKey, pValue, pExtension); }
    }

    public sealed class XFactoryRegistry
    {
        private static readonly XFactoryRegistry sInstance = new XFactoryRegistry();

        private XFactoryRegistry()
        {
            Current = new XFactoryNaive();
        }

        public static XFactoryRegistry Instance
        {
            get { return sInstance; }
        }

        public IXFactory Current { get; set; }
    }
}
