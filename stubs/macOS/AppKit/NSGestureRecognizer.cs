// Stand-in for the Apple platform's gesture recognizers (see stubs/README.md): they keep what is
// set; no pointer events reach them here.
using System;
using Foundation;

namespace AppKit
{
	public class NSGestureRecognizer : NSObject
	{
		public NSGestureRecognizer (Action action)
		{
			Action = action;
		}

		internal Action Action { get; }

		public bool Enabled { get; set; } = true;
	}

	public class NSClickGestureRecognizer : NSGestureRecognizer
	{
		public NSClickGestureRecognizer (Action action) : base (action) { }

		public nint NumberOfClicksRequired { get; set; } = 1;

		public bool DelaysPrimaryMouseButtonEvents { get; set; }
	}
}
