// Stands in for the XesNet library (XES event-log model): only the members this project calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using XesNet.Classification;
using XesNet.Extension;

namespace XesNet.Model.Impl
{
    /// <summary>
    /// Attributes by key; reading a key that is not held gives null.
    /// </summary>
    public class XAttributeDictionary : Dictionary<string, IXAttribute>, IXAttributeDictionary
    {
        public new IXAttribute this[string pKey]
        {
            get { IXAttribute lAttribute; return TryGetValue(pKey, out lAttribute) ? lAttribute : null; }
            set { base[pKey] = value; }
        }
    }

    /// <summary>
    /// Base of the typed attributes: equal when kind, key and value are equal; ToString gives the
    /// value as XES writes it (invariant culture, xs:dateTime without its offset, a form that
    /// PostgreSQL and MariaDB both cast to a timestamp, lower-case booleans).
    /// </summary>
    public abstract class XAttributeImpl : IXAttribute
    {
        private readonly object mValue;
        private IXAttributeDictionary mAttributes;

        protected XAttributeImpl(string pKey, object pValue, XExtension pExtension)
        {
            Key = pKey;
            mValue = pValue;
            Extension = pExtension;
        }

        public string Key { get; private set; }

        public XExtension Extension { get; private set; }

        public IXAttributeDictionary Attributes
        {
            get { return mAttributes ?? (mAttributes = new XAttributeDictionary()); }
            set { mAttributes = value; }
        }

        public override bool Equals(object pOther)
        {
            var lOther = pOther as XAttributeImpl;
            return lOther != null && lOther.GetType() == GetType() && lOther.Key == Key && Equals(lOther.mValue, mValue);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(GetType(), Key, mValue);
        }

        public override string ToString()
        {
            if (mValue is DateTime)
            {
                return ((DateTime)mValue).ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);
            }
            if (mValue is bool)
            {
                return (bool)mValue ? "true" : "false";
            }
            return Convert.ToString(mValue, CultureInfo.InvariantCulture);
        }
    }

    public class XAttributeLiteral : XAttributeImpl, IXAttributeLiteral
    {
        public XAttributeLiteral(string pKey, string pValue, XExtension pExtension = null) : base(pKey, pValue, pExtension) { }
    }

    public class XAttributeBool : XAttributeImpl, IXAttributeBool
    {
        public XAttributeBool(string pKey, bool pValue, XExtension pExtension = null) : base(pKey, pValue, pExtension) { }
    }

    public class XAttributeContinuous : XAttributeImpl, IXAttributeContinuous
    {
        public XAttributeContinuous(string pKey, double pValue, XExtension pExtension = null) : base(pKey, pValue, pExtension) { }
    }

    public class XAttributeDiscrete : XAttributeImpl, IXAttributeDiscrete
    {
        public XAttributeDiscrete(string pKey, long pValue, XExtension pExtension = null) : base(pKey, pValue, pExtension) { }
    }

    public class XAttributeTimestamp : XAttributeImpl, IXAttributeTimestamp
    {
        public XAttributeTimestamp(string pKey, DateTime pValue, XExtension pExtension = null) : base(pKey, pValue, pExtension) { }
    }

    public class XEvent : IXEvent
    {
        public XEvent(IXAttributeDictionary pAttributes)
        {
            Attributes = pAttributes;
        }

        public IXAttributeDictionary Attributes { get; set; }
    }

    public class XTrace : List<IXEvent>, IXTrace
    {
        public XTrace(IXAttributeDictionary pAttributes)
        {
            Attributes = pAttributes;
        }

        public IXAttributeDictionary Attributes { get; set; }
    }

    /// <summary>
    /// The traces of a log with its declared extensions, global attributes and classifiers.
    /// </summary>
    public class XLog : List<IXTrace>, IXLog
    {
        public XLog(IXAttributeDictionary pAttributes)
        {
            Attributes = pAttributes;
            Extensions = new HashSet<XExtension>();
            Classifiers = new List<IXEventClassifier>();
            GlobalTraceAttributes = new Collection<IXAttribute>();
            GlobalEventAttributes = new Collection<IXAttribute>();
        }

        public IXAttributeDictionary Attributes { get; set; }
        public HashSet<XExtension> Extensions { get; private set; }
        public List<IXEventClassifier> Classifiers { get; private set; }
        public Collection<IXAttribute> GlobalTraceAttributes { get; private set; }
        public Collection<IXAttribute> GlobalEventAttributes { get; private set; }
    }
}
