using System;
using System.Collections.Generic;
using DYMO.CrossPlatform.Common.Interfaces;

namespace DYMO.CrossPlatform.Common
{
    /// <summary>
    /// The application log. Entries go to every listener added; until the first listener is
    /// added they go to standard error, so that nothing logged during start is lost.
    /// </summary>
    public static class DYMOLog
    {
        #region fields

        private static readonly List<IDYMOLoggingProvider> _listeners = new List<IDYMOLoggingProvider>();

        #endregion

        #region methods

        public static void AddListener(IDYMOLoggingProvider provider)
        {
            lock (_listeners)
            {
                _listeners.Add(provider);
            }
        }

        public static void Info(string message)
        {
            foreach (IDYMOLoggingProvider listener in Listeners("Info: " + message))
                listener.Info(message);
        }

        public static void Error(Exception exception)
        {
            foreach (IDYMOLoggingProvider listener in Listeners("Error: " + exception))
                listener.Error(exception);
        }

        /// <summary>
        /// A copy of the listeners; the entry is written to standard error when there are none.
        /// </summary>
        private static IDYMOLoggingProvider[] Listeners(string entry)
        {
            IDYMOLoggingProvider[] listeners;
            lock (_listeners)
            {
                listeners = _listeners.ToArray();
            }
            if (listeners.Length == 0)
                Console.Error.WriteLine(entry);
            return listeners;
        }

        #endregion
    }
}
