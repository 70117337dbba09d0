/*
 * Wraps a lower-level exception with a message, keeping it as the inner exception.
 */
using System;

namespace PMCubeExplorer.Database
{
    public class DBException : Exception
    {
        public DBException(Exception originalException, String message)
            : base(message, originalException)
        {
                
        }

    }
}
