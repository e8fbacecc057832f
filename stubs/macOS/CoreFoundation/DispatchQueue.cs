// Stand-in for the Apple platform's dispatch queues (see stubs/README.md): the main queue is the
// host's main run loop.
using System;
using Foundation;

namespace CoreFoundation
{
	public class DispatchQueue
	{
		public static DispatchQueue MainQueue { get; } = new DispatchQueue ();

		public void DispatchAsync (Action action) => Foundation.MainQueue.Post (action);
	}
}
