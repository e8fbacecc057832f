// Stand-in for the Apple platform's main run loop (see stubs/README.md): one thread runs the
// queued work in order until the application terminates.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Foundation
{
	internal static class MainQueue
	{
		static BlockingCollection<Action> _queue;
		static Thread _thread;

		/// <summary>True on the thread that runs the queue, or anywhere while no queue runs.</summary>
		public static bool IsMainThread => _thread == null || _thread == Thread.CurrentThread;

		/// <summary>Runs <paramref name="first"/>, then all queued work, until <see cref="Stop"/> or <paramref name="until"/>.</summary>
		public static void Run (Action first, Func<bool> until = null)
		{
			var queue = new BlockingCollection<Action> ();
			var previous = SynchronizationContext.Current;
			_queue = queue;
			_thread = Thread.CurrentThread;
			SynchronizationContext.SetSynchronizationContext (new MainContext ());
			try {
				queue.Add (first);
				foreach (var work in queue.GetConsumingEnumerable ()) {
					work ();
					if (until != null && until ())
						break;
				}
			} finally {
				SynchronizationContext.SetSynchronizationContext (previous);
				_thread = null;
				_queue = null;
			}
		}

		/// <summary>Runs the queued work inside the work that runs now, until <paramref name="done"/>, as a modal session does.</summary>
		public static void RunUntil (Func<bool> done)
		{
			var queue = _queue;
			if (queue == null) {
				Run (() => { }, done);
				return;
			}
			while (!done () && queue.TryTake (out var work, Timeout.Infinite))
				work ();
		}

		public static void Stop ()
		{
			_queue?.CompleteAdding ();
		}

		public static void Post (Action work)
		{
			var queue = _queue;
			if (queue == null || queue.IsAddingCompleted) {
				work ();
				return;
			}
			try {
				queue.Add (work);
			} catch (InvalidOperationException) {
				// The queue ended meanwhile: the work is dropped, as after a real terminate.
			}
		}

		public static void Invoke (Action work)
		{
			if (IsMainThread) {
				work ();
				return;
			}
			using var done = new ManualResetEventSlim ();
			Exception error = null;
			Post (() => {
				try {
					work ();
				} catch (Exception e) {
					error = e;
				} finally {
					done.Set ();
				}
			});
			done.Wait ();
			if (error != null)
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw (error);
		}

		sealed class MainContext : SynchronizationContext
		{
			public override void Post (SendOrPostCallback d, object state) => MainQueue.Post (() => d (state));
			public override void Send (SendOrPostCallback d, object state) => Invoke (() => d (state));
			public override SynchronizationContext CreateCopy () => this;
		}
	}
}
