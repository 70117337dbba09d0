namespace ProMiNET.Logging
{
    #region Using Directives
    
    using System;
    
    #endregion
    
    /// <summary>
    ///     Small hand full of log methods.
    /// </summary>
    public static class LogUtils
    {
        #region Constants
        
        /// <summary>
        ///     The minimum log level that is written.
        /// </summary>
        private const LogLevel ACTUAL_LOG_LEVEL = LogLevel.Warn;
        
        #endregion
        
        #region Parameter-defined Accessibility
        
        /// <summary>
        ///     Logs a specified message.
        /// </summary>
        /// <param name="pLogmessage"> The log message. </param>
        public static void Log(string pLogmessage)
        {
            // Messages without an explicit level are logged at Debug.
            Log(LogLevel.Debug, pLogmessage);
        }
        
        /// <summary>
        ///     Logs a specified message.
        /// </summary>
        /// <param name="pLogLevel"> The log level. </param>
        /// <param name="pLogmessage"> The log message. </param>
        public static void Log(LogLevel pLogLevel, string pLogmessage)
        {
            // Messages print only when their level is at or above Warn, compared by the enum's
            // numeric order.
            if (pLogLevel >= ACTUAL_LOG_LEVEL)
            {
                // Example output: a Warn message "x" prints as "WARN: x".
                Console.WriteLine(string.Format("{0}{1}{2}", ("" + pLogLevel).ToUpper(), ": ", pLogmessage));
            }
        }
        
        /// <summary>
        ///     Logs a specified exception and message.
        /// </summary>
        /// <param name="pLogmessage"> The log message. </param>
        /// <param name="pException"> The exception. </param>
        public static void Log(string pLogmessage, Exception pException)
        {
            Log(LogLevel.Debug, pLogmessage, pException);
        }
        
        /// <summary>
        ///     Logs the specified exception by its log level and message.
        /// </summary>
        /// <param name="pLogLevel"> The log level. </param>
        /// <param name="pLogmessage"> The log message. </param>
        /// <param name="pException"> The exception. </param>
        public static void Log(LogLevel pLogLevel, string pLogmessage, Exception pException)
        {
            if (pLogLevel >= ACTUAL_LOG_LEVEL)
            {
                // pException must be non-null, since its Message is read.
                Console.WriteLine(string.Format("{0}{1}{2}{3}{4}", ("" + pLogLevel).ToUpper(), ": ", pLogmessage, " - ", pException.Message));
            }

            // Inner exceptions are logged recursively with an empty message, one line each,
            // outermost first. The chain is walked even when the level filters out every line.
            if (pException.InnerException != null)
            {
                Log(pLogLevel, "", pException.InnerException);
            }
        }
        
        #endregion
    }
}
