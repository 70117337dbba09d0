using System;
using System.Globalization;
using System.Linq;
using PMCubeExplorer.Metadata;
using PMCubeExplorer.Metadata.Concept;

namespace PMCubeExplorer.DataSelection
{
    /// <summary>
    /// Reads the time of events through the attribute that the log's semantics mark as Timestamp.
    /// </summary>
    public class TimestampUtil
    {
        private readonly IAttribute _Attribute;
        private readonly string _Format;

        public TimestampUtil(SimpleEventLog log)
        {
            var concept = log.Semantics == null ? null : log.Semantics.Keys.OfType<Timestamp>().FirstOrDefault();
            if (concept != null)
            {
                _Attribute = log.Semantics[concept];
                _Format = concept.Format;
            }
        }

        public bool HasTimeStamp(Event e)
        {
            object value;
            return _Attribute != null && e.Attributes.TryGetValue(_Attribute, out value) && value != null;
        }

        /// <summary>
        /// The event's time; a value read as text is parsed with the concept's format, if it has one.
        /// </summary>
        public DateTime GetTimestamp(Event e)
        {
            object value = e.Attributes[_Attribute];
            if (value is DateTime)
            {
                return (DateTime)value;
            }
            return string.IsNullOrEmpty(_Format)
                ? DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture)
                : DateTime.ParseExact(value.ToString(), _Format, CultureInfo.InvariantCulture);
        }
    }
}
