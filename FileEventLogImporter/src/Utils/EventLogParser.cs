namespace FileEventLogImporter.Utils
{
    #region using directives

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Linq;

    using ProMiNET.Logging;

    using XesNet.Classification;
    using XesNet.Extension;
    using XesNet.Factory;
    using XesNet.Model;
    using XesNet.Model.Impl;

    #endregion

    /// <summary>
    ///   Provides all required methods for the event log import process.
    /// </summary>
    internal static class EventLogParser
    {
        #region XML definitions

        /// <summary>
        ///   The element name for traces.
        /// </summary>
        private const string TRACE = "trace";

        /// <summary>
        ///   The element name for events.
        /// </summary>
        private const string EVENT = "event";

        /// <summary>
        ///   The element name for defined extensions.
        /// </summary>
        private const string EXTENSION = "extension";

        /// <summary>
        ///   The element name for scoped variables.
        /// </summary>
        private const string GLOBAL = "global";

        /// <summary>
        ///   The element name for classifier definitions.
        /// </summary>
        private const string CLASSIFIER = "classifier";

        /// <summary>
        ///   The local name for the attribute 'uri'.
        /// </summary>
        private const string URI = "uri";

        /// <summary>
        ///   The local name for the attribute 'scope'.
        /// </summary>
        private const string SCOPE = "scope";

        /// <summary>
        ///   The local name for the attribute 'name'.
        /// </summary>
        private const string NAME = "name";

        /// <summary>
        ///   The local name for the attribute 'key'.
        /// </summary>
        private const string KEY = "key";

        /// <summary>
        ///   The local name for the attribote 'keys'.
        /// </summary>
        private const string KEYS = "keys";

        /// <summary>
        ///   The local name for the attribute 'value'.
        /// </summary>
        private const string VALUE = "value";

        #endregion

        #region Public interface

        /// <summary>
        ///   Generates the complete event log.
        /// </summary>
        /// <param name="pLogStream">The xml-based log.</param>
        /// <returns>A complete log based on the provided log file.</returns>
        internal static IXLog GetCompleteLog(Stream pLogStream)
        {
            XElement lLog;
            IXLog lEventLog = GetEventLogBody(pLogStream, out lLog);

            AddAllTraces(lEventLog, lLog);

            return lEventLog;
        }

        /// <summary>
        ///   Generates the event log based on the provided parameters.
        /// </summary>
        /// <param name="pLogStream">The xml-based log.</param>
        /// <param name="pTraceIdLowerLimit">The trace identifier for the lower limit of the filter.</param>
        /// <param name="pTraceIdUpperLimit">The trace identifier for the upper limit of the filter range of traces.</param>
        /// <returns>A filtered event log.</returns>
        internal static IXLog GetFilteredLog(Stream pLogStream, IXAttribute pTraceIdLowerLimit, IXAttribute pTraceIdUpperLimit)
        {
            XElement lLog;
            IXLog lEventLog = GetEventLogBody(pLogStream, out lLog);

            AddTracesFiltered(lEventLog, lLog, pTraceIdLowerLimit, pTraceIdUpperLimit);

            return lEventLog;
        }

        #endregion

        #region Xml methods

        /// <summary>
        ///  Extracts all found events and adds them to the provided trace.
        /// </summary>
        /// <param name="pXTrace">The trace which should get the events.</param>
        /// <param name="pTraceElement">The trace element which holds the event informations.</param>
        private static void AddEvents(IXTrace pXTrace, XElement pTraceElement)
        {
            foreach (XElement lEvents in GetXElementsByLocalName(pTraceElement, EVENT))
            {
                IXFactory lXFactory = XFactoryRegistry.Instance.Current;
                var lEventAttributes = new XAttributeDictionary();

                foreach (XElement lEventElements in lEvents.Elements())
                {
                    IXAttribute lIXAttribute = GetIXAttributeByXElement(lEventElements);
                    lEventAttributes.Add(lIXAttribute.Key, lIXAttribute);
                }

                IXEvent lEvent = lXFactory.CreateEvent(lEventAttributes);
                pXTrace.Add(lEvent);
            }
        }

        /// <summary>
        ///  Extracts all found traces and their events from the provided log and adds them to the log body.
        /// </summary>
        /// <param name="pLog">The log body.</param>
        /// <param name="pXElementLog">The original log.</param>
        private static void AddAllTraces(IXLog pLog, XElement pXElementLog)
        {
            foreach (XElement lTraces in GetXElementsByLocalName(pXElementLog, TRACE))
            {
                IEnumerable<XElement> lTraceChildren = lTraces.Elements().Where(traceChild => !traceChild.Name.LocalName.Equals(EVENT));
                var lTraceAttributes = new XAttributeDictionary();

                foreach (XElement lTraceElements in lTraceChildren)
                {
                    IXAttribute lIXAttribute = GetIXAttributeByXElement(lTraceElements);

                    lTraceAttributes.Add(lIXAttribute.Key, lIXAttribute);
                }

                IXFactory lXFactory = XFactoryRegistry.Instance.Current;
                IXTrace lTrace = lXFactory.CreateTrace(lTraceAttributes);
                AddEvents(lTrace, lTraces);

                pLog.Add(lTrace);
            }
        }

        /// <summary>
        ///  Extracts all events of the defined traces and adds them to the provided log body.
        /// </summary>
        /// <param name="pLog">The log element.</param>
        /// <param name="pLogElement">The original event log.</param>
        /// <param name="pTraceIdLowerLimit">A trace identifier of the lower limit of the importable traceset-range.</param>
        /// <param name="pTraceIdUpperLimit">A trace identifier of the upper limit of the importable traceset-range.</param>
        private static void AddTracesFiltered(IXLog pLog, XElement pLogElement, IXAttribute pTraceIdLowerLimit, IXAttribute pTraceIdUpperLimit)
        {
            bool isRangeStarted = false;
            foreach (XElement lTraces in GetXElementsByLocalName(pLogElement, TRACE))
            {
                IEnumerable<XElement> lTraceChildren = lTraces.Elements().Where(traceChild => !traceChild.Name.LocalName.Equals(EVENT));
                var lTraceAttributes = new XAttributeDictionary();

                foreach (XElement lTraceElements in lTraceChildren)
                {
                    IXAttribute lIXAttribute = GetIXAttributeByXElement(lTraceElements);

                    lTraceAttributes.Add(lIXAttribute.Key, lIXAttribute);
                }

                if (!lTraceAttributes.ContainsKey(pTraceIdLowerLimit.Key))
                {
                    continue;
                }

                if (!isRangeStarted)
                {
                    if (!lTraceAttributes[pTraceIdLowerLimit.Key].Equals(pTraceIdLowerLimit))
                    {
                        continue;
                    }
                    else
                    {
                        isRangeStarted = true;
                    }
                }

                IXFactory lXFactory = XFactoryRegistry.Instance.Current;
                IXTrace lTrace = lXFactory.CreateTrace(lTraceAttributes);
                AddEvents(lTrace, lTraces);

                pLog.Add(lTrace);

                if (lTraceAttributes[pTraceIdUpperLimit.Key].Equals(pTraceIdUpperLimit))
                {
                    break;
                }
            }
        }
        #endregion

        #region Complete log extraction methods

        /// <summary>
        ///  Extracts all required informations from log element and grants the extracted information to the IXLog method.
        /// </summary>
        /// <param name="pLogStream">The log which should be extracted.</param>
        /// <param name="pLog">The extracted log.</param>
        /// <returns>The extracted event log without any traces or events.</returns>
        private static IXLog GetEventLogBody(Stream pLogStream, out XElement pLog)
        {
            var lSettings = new XmlReaderSettings
                                {
                                    DtdProcessing = DtdProcessing.Parse,
                                    MaxCharactersFromEntities = 10000000,
                                    IgnoreWhitespace = true,
                                    XmlResolver = null
                                };

            using (XmlReader lReader = XmlReader.Create(pLogStream, lSettings))
            {
                pLog = XElement.Load(lReader);
            }

            return GetEventLogBody(pLog);
        }

        /// <summary>
        ///  Extracts all required informations from the log element and generats an IXLog without traces or events.
        /// </summary>
        /// <param name="pLog">The log which should be extraceted.</param>
        /// <returns>The extracted event log without any traces or events.</returns>
        private static IXLog GetEventLogBody(XElement pLog)
        {
            var lLogAttributes = new XAttributeDictionary();

            foreach (XAttribute lAttribute in pLog.Attributes())
            {
                lLogAttributes.Add(lAttribute.Name.LocalName, new XAttributeLiteral(lAttribute.Name.LocalName, lAttribute.Value));
            }

            var lEventLog = new XLog(lLogAttributes);

            foreach (XElement lExtensions in GetXElementsByLocalName(pLog, EXTENSION))
            {
                string lUri = ExtractAttributeValue(lExtensions, URI, false, LogLevel.Verbose);

                if (!string.IsNullOrEmpty(lUri))
                {
                    XExtension lByUri = XExtensionManager.Instance.GetByUri(new Uri(lUri));
                    lEventLog.Extensions.Add(lByUri);
                }
            }

            foreach (XElement lGlobals in GetXElementsByLocalName(pLog, GLOBAL))
            {
                string lScope = ExtractAttributeValue(lGlobals, SCOPE, false, LogLevel.Verbose);

                switch (lScope)
                {
                    case TRACE:
                        AddGlobalAttributes(lGlobals.Elements(), lEventLog.GlobalTraceAttributes);
                        break;
                    case EVENT:
                        AddGlobalAttributes(lGlobals.Elements(), lEventLog.GlobalEventAttributes);
                        break;
                    default:
                        var ex = new NotSupportedException(String.Format("The scope '{0}' is not supported!", lScope));
                        LogUtils.Log(LogLevel.Verbose, "Only scopes 'trace' and 'event' are valid.", ex);
                        break;
                }
            }

            // Add classifiers, if there are any defined.
            foreach (XElement lClassifiers in GetXElementsByLocalName(pLog, CLASSIFIER))
            {
                string lName = ExtractAttributeValue(lClassifiers, NAME, true, LogLevel.Warning);
                string lKeysAsString = ExtractAttributeValue(lClassifiers, KEYS, true, LogLevel.Warning);

                if (String.IsNullOrEmpty(lName) || String.IsNullOrEmpty(lKeysAsString))
                {
                    LogUtils.Log(LogLevel.Verbose, String.Format("Classifier with name '{0}' and key '{1}' skipped, because either name or key is not set.", lName, lKeysAsString));
                    continue;
                }

                string[] lKeys = ExtractClassifierKeys(lKeysAsString);

                lEventLog.Classifiers.Add(new XEventAttributeClassifier(lName, lKeys));
            }

            // Add additional attributes to the existing list.
            foreach (XElement lAttributes in GetLogAttributes(pLog))
            {
                IXAttribute lIXAttribute = GetIXAttributeByXElement(lAttributes);

                lEventLog.Attributes.Add(lIXAttribute.Key, lIXAttribute);
            }

            return lEventLog;
        }

        /// <summary>
        ///  Splits the keys for classifiers into a string array.
        /// </summary>
        /// <param name="pKeys">All classifier keys as string.</param>
        /// <returns>An array with all classifier keys.</returns>
        private static string[] ExtractClassifierKeys(string pKeys)
        {
            string pKeyclone = (string)pKeys.Clone();

            var lKeys = new List<string>();

            while (!String.IsNullOrEmpty(pKeyclone))
            {
                var lEndIndex = pKeyclone.IndexOf(" ", StringComparison.Ordinal);
                int lRemoveLength = lEndIndex + 1;

                if (lEndIndex < 0)
                {
                    lEndIndex = pKeyclone.Length;
                    lRemoveLength = lEndIndex;
                }

                string lKey = pKeyclone.Substring(0, lEndIndex);
                lKeys.Add(lKey);

                pKeyclone = pKeyclone.Remove(0, lRemoveLength);
            }

            return lKeys.ToArray();
        }

        /// <summary>
        ///  Extracts all childs of the log element that are not used in another matter.
        /// </summary>
        /// <param name="pLog">The log element.</param>
        /// <returns>An enumerable object containing all childs of the provided element that are not used somewhere else.</returns>
        private static IEnumerable<XElement> GetLogAttributes(XElement pLog)
        {
            IEnumerable<XElement> lLogAttributes = pLog.Elements().Where(xElement => !xElement.Name.LocalName.Equals(EXTENSION) && !xElement.Name.LocalName.Equals(GLOBAL) && !xElement.Name.LocalName.Equals(CLASSIFIER) && !xElement.Name.LocalName.Equals(TRACE));

            return lLogAttributes;
        }

        /// <summary>
        ///  Gets all childs by the user defined name.
        /// </summary>
        /// <param name="pLog">The log element.</param>
        /// <param name="pLocalName">The element name of element childs which should be extracted.</param>
        /// <returns>An enumerable object containing all extracted elements.</returns>
        private static IEnumerable<XElement> GetXElementsByLocalName(XElement pLog, string pLocalName)
        {
            IEnumerable<XElement> lXElementsByLocalName = pLog.Elements().Where(xElement => xElement.Name.LocalName.Equals(pLocalName));

            return lXElementsByLocalName;
        }

        /// <summary>
        ///  Adds all global attributes to the provided collection.
        /// </summary>
        /// <param name="pGlobalAttributes">The XML global attributes.</param>
        /// <param name="pGlobalLogAttributes">The global log attributes collection.</param>
        private static void AddGlobalAttributes(IEnumerable<XElement> pGlobalAttributes, ICollection<IXAttribute> pGlobalLogAttributes)
        {
            foreach (XElement lGlobal in pGlobalAttributes)
            {
                pGlobalLogAttributes.Add(GetIXAttributeByXElement(lGlobal));
            }
        }
        #endregion

        #region IXAttribute generation methods

        /// <summary>
        ///  Extracts the value or throws an Exception is the attribute doesn't extist.
        /// </summary>
        /// <param name="pXElement">The element which hold the attribute.</param>
        /// <param name="pAttributeName">The name of the attribute.</param>
        /// <param name="pThrowException">True, if an exception should be thrown.</param>
        /// <param name="pLogLevel">The log level.</param>
        /// <returns>The value of the corresponding attribute.</returns>
        /// <exception cref="InvalidDataException">If the parameter 'pThrowException' is 'true' it throws an exception.</exception>
        private static string ExtractAttributeValue(XElement pXElement, string pAttributeName, bool pThrowException = true, LogLevel pLogLevel = LogLevel.Warning)
        {
            XAttribute lAttribute = pXElement.Attribute(pAttributeName);

            if (lAttribute == null)
            {
                var lException = new InvalidDataException(String.Format("Couldn't find the '{0}' attribute.", pAttributeName));
                LogUtils.Log(pLogLevel, String.Format("Element need to have a '{0}' attribute.", pAttributeName), lException);

                if (pThrowException)
                {
                    throw lException;
                }

                return null;
            }

            string lValue = lAttribute.Value;

            if (String.IsNullOrEmpty(lValue))
            {
                var lException = new InvalidDataException(String.Format("There is no value set for '{0}'.", pAttributeName));
                LogUtils.Log(pLogLevel, String.Format("The value for '{0}' has to be set.", pAttributeName), lException);

                if (pThrowException)
                {
                    throw lException;
                }
            }

            return lValue;
        }

        /// <summary>
        ///  Analyzes the IXAttribute and call the required methods.
        /// </summary>
        /// <param name="pAttributeElement">The attribute which should be analyzed.</param>
        /// <returns>The IXAttribute corresponding to the XML attribute.</returns>
        private static IXAttribute GetIXAttributeByXElement(XElement pAttributeElement)
        {
            string lKey = ExtractAttributeValue(pAttributeElement, KEY, true, LogLevel.Warning);

            // Determine extension.
            XExtension lExtension = null;
            if (lKey.Contains(":"))
            {
                string lExtensionPrefix = lKey.Substring(0, lKey.IndexOf(":", StringComparison.Ordinal));
                lExtension = XExtensionManager.Instance.GetByPrefix(lExtensionPrefix);
            }

            string lValue = ExtractAttributeValue(pAttributeElement, VALUE, true, LogLevel.Warning);

            IXAttribute lIXAttribute;

            switch (pAttributeElement.Name.LocalName)
            {
                case "string":
                    lIXAttribute = GetAttributeLiteral(lKey, lValue, lExtension);
                    break;
                case "int":
                case "integer":
                case "long":
                    lIXAttribute = GetAttributeDiscrete(lKey, lValue, lExtension);
                    break;
                case "float":
                case "double":
                    lIXAttribute = GetAttributeContinous(lKey, lValue, lExtension);
                    break;
                case "date":
                    lIXAttribute = GetAttributeDate(lKey, lValue, lExtension);
                    break;
                case "bool":
                case "boolean":
                    lIXAttribute = GetAttributeBool(lKey, lValue, lExtension);
                    break;
                default:
                    var ex = new NotSupportedException(String.Format("The data type '{0}' is not supported!", pAttributeElement.Name.LocalName));
                    LogUtils.Log(LogLevel.Verbose, "Only data types 'string', 'int', 'integer', 'long', 'float', 'double', 'date', 'bool' and 'boolean' are valid.", ex);
                    throw ex;
            }

            // Extract children, if there are some.
            foreach (XElement lElementChild in pAttributeElement.Elements())
            {
                if (lElementChild != null)
                {
                    IXAttribute lAttributeChild = GetIXAttributeByXElement(lElementChild);
                    lIXAttribute.Attributes.Add(lAttributeChild.Key, lAttributeChild);
                }
            }

            return lIXAttribute;
        }

        /// <summary>
        ///  Extracts the boolean-attribute-values.
        /// </summary>
        /// <param name="pKey">The attribute key.</param>
        /// <param name="pValue">The attribute value.</param>
        /// <param name="pExtension">The attribute extension.</param>
        /// <returns>An IXAttributeBool with the defined extension.</returns>
        private static IXAttributeBool GetAttributeBool(string pKey, string pValue, XExtension pExtension)
        {
            IXFactory lXFactory = XFactoryRegistry.Instance.Current;

            bool lValue;
            if (bool.TryParse(pValue, out lValue))
            {
                return lXFactory.CreateAttributeBool(pKey, lValue, pExtension);
            }

            var ex = new InvalidCastException(String.Format("The value of '{0}' couldn't be casted to bool.", pKey));
            LogUtils.Log(LogLevel.Warning, String.Format("It should be possible to cast the defined value for '{0}' into a bool.", pKey), ex);
            throw ex;
        }

        /// <summary>
        ///  Extracts the double-attribute-values.
        /// </summary>
        /// <param name="pKey">The attribute key.</param>
        /// <param name="pValue">The attribute value.</param>
        /// <param name="pExtension">The attribute extension.</param>
        /// <returns>An IXAttributeContinuous with the defined extension.</returns>
        private static IXAttributeContinuous GetAttributeContinous(string pKey, string pValue, XExtension pExtension)
        {
            IXFactory lXFactory = XFactoryRegistry.Instance.Current;

            double lValue;
            if (double.TryParse(pValue, NumberStyles.Float, CultureInfo.InvariantCulture, out lValue))
            {
                return lXFactory.CreateAttributeContinuous(pKey, lValue, pExtension);
            }

            var ex = new InvalidCastException(String.Format("The value of '{0}' couldn't be casted to double.", pKey));
            LogUtils.Log(LogLevel.Warning, String.Format("It should be possible to cast the defined value for '{0}' into a double.", pKey), ex);
            throw ex;
        }

        /// <summary>
        ///  Extracts the date-attribute-values.
        /// </summary>
        /// <param name="pKey">The attribute key.</param>
        /// <param name="pValue">The attribute value.</param>
        /// <param name="pExtension">The attribute extension.</param>
        /// <returns>An IXAttributeTimestamp with the defined extension.</returns>
        private static IXAttributeTimestamp GetAttributeDate(string pKey, string pValue, XExtension pExtension)
        {
            IXFactory lXFactory = XFactoryRegistry.Instance.Current;

            DateTime lValue;
            if (DateTime.TryParse(pValue, out lValue))
            {
                return lXFactory.CreateAttributeTimestamp(pKey, lValue, pExtension);
            }

            var ex = new InvalidCastException(String.Format("The value of '{0}' couldn't be casted to DateTime.", pKey));
            LogUtils.Log(LogLevel.Warning, String.Format("It should be possible to cast the defined value for '{0}' into a DateTime.", pKey), ex);
            throw ex;
        }

        /// <summary>
        ///  Extracts the long-attribute-values.
        /// </summary>
        /// <param name="pKey">The attribute key.</param>
        /// <param name="pValue">The attribute value.</param>
        /// <param name="pExtension">The attribute extension.</param>
        /// <returns>An IXAttributeDiscrete with the defined extension.</returns>
        private static IXAttributeDiscrete GetAttributeDiscrete(string pKey, string pValue, XExtension pExtension)
        {
            IXFactory lXFactory = XFactoryRegistry.Instance.Current;

            long lValue;
            if (long.TryParse(pValue, out lValue))
            {
                return lXFactory.CreateAttributeDiscrete(pKey, lValue, pExtension);
            }

            var ex = new InvalidCastException(String.Format("The value of '{0}' couldn't be casted to long.", pKey));
            LogUtils.Log(LogLevel.Warning, String.Format("It should be possible to cast the defined value for '{0}' into a long.", pKey), ex);
            throw ex;
        }

        /// <summary>
        ///  Extracts the string-attribute-values.
        /// </summary>
        /// <param name="pKey">The attribute key.</param>
        /// <param name="pValue">The attribute value.</param>
        /// <param name="pExtension">The attribute extension.</param>
        /// <returns>An IXAttributeLiteral with the defined extension.</returns>
        private static IXAttributeLiteral GetAttributeLiteral(string pKey, string pValue, XExtension pExtension)
        {
            IXFactory lXFactory = XFactoryRegistry.Instance.Current;

            // There is no cast to catch the exception from.
            // So theoretically there shouldn't be any exception.
            return lXFactory.CreateAttributeLiteral(pKey, pValue, pExtension);
        }
        #endregion
    }
}
