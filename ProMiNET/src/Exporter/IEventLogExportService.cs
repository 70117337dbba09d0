using System;
using XesNet.Model;
using System.Windows.Controls;

namespace ProMiNET.Exporter
{
    /// <summary>
    /// Defines an export service for an event log.
    /// </summary>
    public interface IEventLogExportService : IService
    {
        /// <summary>
        /// Export <paramref name="pEventLog"/> based on the implementation and the <paramref name="pConnString"/>.
        /// </summary>
        /// <param name="pEventLog">The event log to be exported</param>
        /// <param name="pConnString">Information about how to connect to the exporter</param>
        /// <param name="pSurroundingControl">The control the will be notified if (un)expected events occur.</param>
        bool Export(String pConnString, IXLog pEventLog, ContentControl pSurroundingControl);
    }
}
