using System;
using System.Threading;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;

namespace DYMO.CrossPlatform.Common.Shared.Helpers
{
    /// <summary>
    /// The thread helper of platforms without a main thread of their own; a platform helper
    /// derives from it and overrides the export.
    /// </summary>
    [DYMOExport(typeof(IThreadHelper), true)]
    public class BaseThreadHelper : IThreadHelper
    {
        /// <summary>
        /// No main thread is known here, so the action runs at once on the calling thread.
        /// </summary>
        public virtual void InvokeOnMainThread(Action action)
        {
            action();
        }

        /// <summary>
        /// Starts the action on a new background thread, so it does not keep the application
        /// running.
        /// </summary>
        public void StartThread(Action action, int priority)
        {
            var thread = new Thread(() => action())
            {
                IsBackground = true,
                Priority = (System.Threading.ThreadPriority)priority
            };
            thread.Start();
        }
    }
}
