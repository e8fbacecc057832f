// Stand-in for the Apple platform's controls (see stubs/README.md): they keep what is set, and
// the member that performs a control's action raises its Activated event and sends its action.
using System;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
	public class NSControl : NSView
	{
		public NSControl () { }

		public NSControl (NativeHandle handle) : base (handle) { }

		public event EventHandler Activated;

		public virtual bool Enabled { get; set; } = true;

		public virtual string StringValue { get; set; } = string.Empty;

		public virtual double DoubleValue { get; set; }

		public NSObject Target { get; set; }

		public Selector Action { get; set; }

		/// <summary>Raises Activated and sends the action to its target, as a click does.</summary>
		public void PerformClick (NSObject sender)
		{
			if (!Enabled)
				return;
			OnActivated ();
		}

		protected void OnActivated ()
		{
			Activated?.Invoke (this, EventArgs.Empty);
			if (Action != null)
				NSApplication.SharedApplication.SendAction (Action, Target, this);
		}
	}

	public class NSButton : NSControl
	{
		public string Title { get; set; } = string.Empty;
	}

	public class NSTextField : NSControl
	{
	}

	public class NSProgressIndicator : NSView
	{
		public double MinValue { get; set; }
		public double MaxValue { get; set; } = 100;
		public double DoubleValue { get; set; }
	}

	public class NSColor : NSObject
	{
		NSColor (nfloat red, nfloat green, nfloat blue, nfloat alpha)
		{
			CGColor = new CGColor (red, green, blue, alpha);
		}

		public CGColor CGColor { get; }

		public static NSColor FromCalibratedRgb (nfloat red, nfloat green, nfloat blue) => new NSColor (red, green, blue, 1);
	}
}
