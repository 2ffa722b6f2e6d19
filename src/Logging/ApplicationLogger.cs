using System;
using System.Diagnostics;

namespace LORRIVEX.Logging
{
    /// <summary>
    /// Writes the framework's log entries through <see cref="Trace"/> with their level, so the
    /// application decides by its trace listeners where they go.
    /// </summary>
    public static class ApplicationLogger
    {
        /// <summary>
        /// Logs an error together with the exception that caused it.
        /// </summary>
        public static void LogError(string message, Exception exception)
        {
            Trace.TraceError("{0} {1}", message, exception);
        }

        /// <summary>
        /// Logs an error.
        /// </summary>
        public static void LogError(string message)
        {
            Trace.TraceError(message);
        }

        /// <summary>
        /// Logs a warning.
        /// </summary>
        public static void LogWarning(string message)
        {
            Trace.TraceWarning(message);
        }

        /// <summary>
        /// Logs a debug message.
        /// </summary>
        public static void LogDebug(string message)
        {
            Trace.WriteLine(message, "Debug");
        }
    }
}
