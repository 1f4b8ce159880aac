using System;

namespace TORDABEX.CalviLia.Common.Logging
{
    /// <summary>
    /// Writes one line per entry to the console: time, level, source and text.
    /// </summary>
    public static class Logger
    {
        public static void LogDebug(LogSources source, string message)
        {
            Write(LogLevel.Debug, source, message);
        }

        public static void LogInfo(LogSources source, string message)
        {
            Write(LogLevel.Info, source, message);
        }

        public static void LogError(LogSources source, string message)
        {
            Write(LogLevel.Error, source, message);
        }

        /// <param name="isError">True where the failure is an error, false where the caller
        /// expects it (it is then logged as information).</param>
        public static void LogException(LogSources source, string message, Exception ex, bool isError)
        {
            Write(isError ? LogLevel.Error : LogLevel.Info, source, message + Environment.NewLine + ex);
        }

        public static void LogException(LogSources source, Exception ex, bool isError)
        {
            LogException(source, ex.Message, ex, isError);
        }

        private static void Write(LogLevel level, LogSources source, string message)
        {
            Console.WriteLine("{0:yyyy-MM-dd HH:mm:ss.fff} {1} [{2}] {3}", DateTime.Now, level, source, message);
        }
    }
}
