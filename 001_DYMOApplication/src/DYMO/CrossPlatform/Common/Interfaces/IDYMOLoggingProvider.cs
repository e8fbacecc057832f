using System;

namespace DYMO.CrossPlatform.Common.Interfaces
{
    /// <summary>
    /// A listener of DYMOLog; the exported providers are added at start.
    /// </summary>
    public interface IDYMOLoggingProvider
    {
        void Info(string message);

        void Error(Exception exception);
    }
}
