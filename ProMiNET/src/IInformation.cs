using System;
namespace ProMiNET
{
    /// <summary>
    /// Defines a basic information containing interface.
    /// </summary>
    public interface IInformation
    {
        /// <summary>
        /// Gets the description about this service, service type, usage etc.
        /// </summary>
        String Description { get; }

        /// <summary>
        /// Gets the name of the service.
        /// </summary>
        String Name { get; }
    }
}
