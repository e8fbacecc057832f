/*
 * Logging contract: Setup takes a log file name, then entries log exceptions or information.
 */
using System;

namespace DYMO.WebApi.Server.Interfaces
{
    public interface ILogger
    {
        void Setup(String logFileName);
        /// <summary>
        /// The exception may be omitted, so text-only error entries are allowed.
        /// </summary>
        void LogException(String text, Exception ex = null);        
        void LogInfo(String text);
    }
}
