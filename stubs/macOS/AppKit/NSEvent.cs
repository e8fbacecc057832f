// Stand-in for the Apple platform's input events and tracking areas (see stubs/README.md): an
// event keeps what it was made with; no pointer or key events come from a device here.
using System;
using CoreGraphics;
using Foundation;

namespace AppKit
{
	public class NSEvent : NSObject
	{
		/// <summary>
		/// Every property here can be set, so events are built by hand; in AppKit these are
		/// read-only and come from the event itself.
		/// </summary>
		public NSEventType Type { get; set; }

		public CGPoint LocationInWindow { get; set; }

		public nint ClickCount { get; set; }

		public ushort KeyCode { get; set; }

		public string CharactersIgnoringModifiers { get; set; } = string.Empty;

		public NSEventModifierMask ModifierFlags { get; set; }

		public NSTrackingArea TrackingArea { get; set; }

		public NSWindow Window { get; set; }

		/// <summary>No pointer here: it stays at the origin.</summary>
		public static CGPoint CurrentMouseLocation => new CGPoint (0, 0);
	}

	public enum NSEventType : ulong
	{
		LeftMouseDown = 1,
		LeftMouseUp = 2,
		RightMouseDown = 3,
		MouseMoved = 5,
		LeftMouseDragged = 6,
		KeyDown = 10,
	}

	[Flags]
	public enum NSEventModifierMask : ulong
	{
		ShiftKeyMask = 1 << 17,
		CommandKeyMask = 1 << 20,
		DeviceIndependentModifierFlagsMask = 0xffff0000,
	}

	public enum NSKey : ulong
	{
		Return = 0x24,
		Tab = 0x30,
		Delete = 0x33,
		KeypadEnter = 0x4c,
		Command = 0x37,
		Shift = 0x38,
		Option = 0x3a,
		RightShift = 0x3c,
		RightOption = 0x3d,
		ForwardDelete = 0x75,
	}

	public class NSTrackingArea : NSObject
	{
		public NSTrackingArea (CGRect rect, NSTrackingAreaOptions options, NSObject owner, NSDictionary userInfo)
		{
			Rect = rect;
			Options = options;
			Owner = owner;
			UserInfo = userInfo;
		}

		public CGRect Rect { get; }
		public NSTrackingAreaOptions Options { get; }
		public NSObject Owner { get; }
		public NSDictionary UserInfo { get; }
	}

	[Flags]
	public enum NSTrackingAreaOptions : ulong
	{
		MouseEnteredAndExited = 0x01,
		MouseMoved = 0x02,
		ActiveInKeyWindow = 0x20,
		ActiveAlways = 0x80,
		InVisibleRect = 0x200,
	}

	public class NSCursor : NSObject
	{
		public NSCursor () { }

		public NSCursor (NSImage newImage, CGPoint aPoint)
		{
			Image = newImage;
			HotSpot = aPoint;
		}

		public NSImage Image { get; }

		public CGPoint HotSpot { get; }

		static readonly System.Collections.Generic.Stack<NSCursor> Pushed = new System.Collections.Generic.Stack<NSCursor> ();

		public void Push ()
		{
			Pushed.Push (CurrentCursor);
			CurrentCursor = this;
		}

		public void Pop ()
		{
			if (Pushed.Count > 0)
				CurrentCursor = Pushed.Pop ();
		}

		/// <summary>
		/// These stock cursors have no image or hot spot in this stub, unlike AppKit, whose system
		/// cursors carry their own images.
		/// </summary>
		public static NSCursor ArrowCursor { get; } = new NSCursor ();
		public static NSCursor PointingHandCursor { get; } = new NSCursor ();
		public static NSCursor ClosedHandCursor { get; } = new NSCursor ();

		public static NSCursor CurrentCursor { get; private set; } = ArrowCursor;

		public void Set () => CurrentCursor = this;
	}
}
