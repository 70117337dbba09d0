namespace ProMiNET.Logging
{
    /// <summary>
    /// Log levels within ProMiNET and additional plug-ins.
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// Values are explicit and increase with severity, from All at 0 to Off at 7.
        /// </summary>
        All   = 0,
        Trace = 1,
        Debug = 2,
        Info  = 3,
        Warn  = 4,
        Error = 5,
        Fatal = 6,
        Off   = 7,
        Verbose = Trace,
        Warning = Warn
    }
}
