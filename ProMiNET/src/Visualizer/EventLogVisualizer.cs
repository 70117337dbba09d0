using ProMiNET.Visualizer;
using System.Collections.Generic;
using System.Windows.Controls;
using XesNet.Model;

namespace ProMiNET.Visualizer
{
    /// <summary>
    /// A visualizer for event logs.
    /// </summary>
    public abstract class EventLogVisualizer : IInformation
    {
        #region IInformation Members

        /// <summary>
        /// Returns a description of the event log visualizer.
        /// </summary>
        public abstract string Description { get; }

        /// <summary>
        /// Returns the name of the event log visualizer.
        /// </summary>
        public abstract string Name { get; }

        #endregion

        /// <summary>
        /// Visualizes <paramref name="pEventLogs"/> based on the plug-ins concrete implementation.
        /// </summary>
        /// <param name="pEventLogs">The event logs to be visualized</param>
        /// <param name="pSurroundingControl">The surrounding control the concrete plug-in will write its visualization in</param>
        /// <returns>The event logs that where visualized</returns>
        public abstract IList<IXLog> Visualize(IList<IXLog> pEventLogs, ContentControl pSurroundingControl);
    }
}
