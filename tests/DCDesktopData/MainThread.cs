using System;
using System.Collections.Concurrent;
using System.Threading;
using Xunit;

namespace DYMO.Tests.DCDesktopData
{
    /// <summary>
    /// The program's main thread: what the view models await comes back to it and runs one piece
    /// at a time, in order, while the test waits (the address book views rely on that order).
    /// </summary>
    public sealed class MainThread : SynchronizationContext
    {
        private readonly BlockingCollection<(SendOrPostCallback Callback, object State)> _posted = new BlockingCollection<(SendOrPostCallback, object)>();

        public override void Post(SendOrPostCallback d, object state) => _posted.Add((d, state));

        /// <summary>Runs the test body on this thread as its main thread.</summary>
        public static void Run(Action<MainThread> body)
        {
            var previous = Current;
            var main = new MainThread();
            SetSynchronizationContext(main);
            try
            {
                body(main);
            }
            finally
            {
                SetSynchronizationContext(previous);
                // The program's main thread runs on: what the view models still await comes back to it.
                new Thread(() =>
                {
                    foreach (var posted in main._posted.GetConsumingEnumerable())
                        posted.Callback(posted.State);
                }) { IsBackground = true }.Start();
            }
        }

        /// <summary>Runs what comes back to the main thread until <paramref name="done"/> holds.</summary>
        public void Until(Func<bool> done, int milliseconds = 3000)
        {
            var waited = System.Diagnostics.Stopwatch.StartNew();
            while (!done() && waited.ElapsedMilliseconds < milliseconds)
            {
                if (_posted.TryTake(out var posted, 10))
                    posted.Callback(posted.State);
            }
            Assert.True(done());
        }
    }
}
