namespace TORDABEX.CalviLia.Common.Logging
{
    /// <summary>
    /// Niveles de log.
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// Implicit values 0 to 3 follow declaration order; reordering changes them.
        /// </summary>
        Debug,
        Info,
        Error,
        Fatal
    }
}
