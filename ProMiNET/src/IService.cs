using System;
using System.Collections.Generic;
namespace ProMiNET
{
    /// <summary>
    /// Defines a basic service plug-in, plug-ins are expected to implement this 
    /// interface. In detail this interface is not of much use, only one method 
    /// is defined that is necessary to implement if the port is to be tested
    /// even whether a service is connectable to the port.
    /// </summary>
    public interface IService : IInformation
    {
        /// <summary>
        /// Returns a dictionary containing names of possible input types of the service associated
        /// with valid connection strings. The types specified need not to become instantiated.
        /// If no possible input type exist, an empty dictionary is returned.
        /// </summary>
        /// <returns>A dictionary containing possible input types and connection strings</returns>
        Dictionary<String, String> GetFeasibleConnectionStrings();
    }
}
