/*
 * Declares platform threading: running work on the main thread or on a new thread.
 */
using System;

namespace DYMO.CrossPlatform.Common.Interfaces
{
    public interface IThreadHelper
    {
        void InvokeOnMainThread(Action action);

        /// <param name="priority">A ThreadPriority value.</param>
        void StartThread(Action action, int priority);
    }
}
