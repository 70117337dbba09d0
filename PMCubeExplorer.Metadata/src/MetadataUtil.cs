using System;
using System.Collections.Generic;

namespace PMCubeExplorer.Metadata
{
    public static class MetadataUtil
    {
        /// <summary>
        /// The attribute and dimension types that the database formatters can map to a column type.
        /// </summary>
        public static IEnumerable<string> SupportedTypes()
        {
            return new[]
            {
                typeof(String).ToString(), typeof(Int32).ToString(), typeof(Int64).ToString(),
                typeof(Double).ToString(), typeof(Boolean).ToString(), typeof(DateTime).ToString()
            };
        }
    }
}
