// Stand-in for the Apple platform's storyboard segues and popovers (see stubs/README.md): a segue
// keeps its controllers; a popover keeps what is set and shows nothing.
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
	public class NSStoryboardSegue : NSObject
	{
		public NSStoryboardSegue (string identifier, NSObject sourceController, NSObject destinationController)
		{
			Identifier = identifier;
			SourceController = sourceController;
			DestinationController = destinationController;
		}

		public string Identifier { get; }

		public NSObject SourceController { get; }

		public NSObject DestinationController { get; }
	}

	/// <summary>
	/// Show here only marks the popover shown and calls its content's appear methods, ignoring the
	/// rect, view and edge; AppKit also positions and displays it.
	/// </summary>
	public class NSPopover : NSResponder
	{
		public NSPopover () { }

		public NSPopover (NativeHandle handle) : base (handle) { }

		public NSViewController ContentViewController { get; set; }

		public NSPopoverBehavior Behavior { get; set; }

		public CGSize ContentSize { get; set; }

		public bool Shown { get; private set; }

		public void Show (CGRect relativeToRect, NSView positioningView, NSRectEdge preferredEdge)
		{
			Shown = true;
			ContentViewController?.ViewWillAppear ();
			ContentViewController?.ViewDidAppear ();
		}

		public void Close ()
		{
			if (!Shown)
				return;
			Shown = false;
			ContentViewController?.ViewWillDisappear ();
			ContentViewController?.ViewDidDisappear ();
		}
	}

	public enum NSPopoverBehavior : long
	{
		ApplicationDefined = 0,
		Transient = 1,
		Semitransient = 2,
	}

	public enum NSRectEdge : ulong
	{
		MinXEdge = 0,
		MinYEdge = 1,
		MaxXEdge = 2,
		MaxYEdge = 3,
	}
}
