using System.Diagnostics;

namespace DYMO.WebApi.Server
{
    /// <summary>
    /// Writes the service's trace output and errors to its log file.
    /// </summary>
    public class Logger : Interfaces.ILogger
    {
        public static Logger Instance { get; } = new Logger();

        private Logger()
        {
        }

        /// <summary>
        /// Sends all trace output to the given log file from now on.
        /// </summary>
        public void Setup(string logFileName)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(logFileName));
            Trace.Listeners.Add(new TextWriterTraceListener(logFileName));
            Trace.AutoFlush = true;
        }

        public void LogException(string text, Exception ex = null)
        {
            Trace.TraceError(ex == null ? text : text + ": " + ex);
        }

        public void LogInfo(string text)
        {
            Trace.TraceInformation(text);
        }
    }
}
