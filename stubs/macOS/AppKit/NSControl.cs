// Stand-in for the Apple platform's controls (see stubs/README.md): they keep what is set, and
// the member that performs a control's action raises its Activated event and sends its action.
using System;
using System.Linq;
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
		public virtual void PerformClick (NSObject sender)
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
		NSButtonType _type = NSButtonType.MomentaryPushIn;

		public string Title { get; set; } = string.Empty;

		public NSCellStateValue State { get; set; }

		public NSButtonCell Cell { get; } = new NSButtonCell ();

		/// <summary>As in AppKit, check boxes and radio buttons show their state by their content and do not dim.</summary>
		public void SetButtonType (NSButtonType aType)
		{
			_type = aType;
			bool stateByContents = aType == NSButtonType.Switch || aType == NSButtonType.Radio;
			Cell.ShowsStateBy = stateByContents ? NSCellStyleMask.ContentsCell : aType == NSButtonType.PushOnPushOff ? NSCellStyleMask.ChangeBackgroundCell : 0;
			Cell.ImageDimsWhenDisabled = !stateByContents;
		}

		/// <summary>
		/// A click first moves a check box or toggle to its next state, and turns a radio button on
		/// and, as AppKit groups them, the radio buttons beside it with the same action off.
		/// </summary>
		public override void PerformClick (NSObject sender)
		{
			if (Enabled && _type == NSButtonType.Radio) {
				foreach (var other in Superview?.Subviews.OfType<NSButton> () ?? Enumerable.Empty<NSButton> ())
					if (other != this && other._type == NSButtonType.Radio && other.Action?.Name == Action?.Name)
						other.State = NSCellStateValue.Off;
				State = NSCellStateValue.On;
			} else if (Enabled && _type != NSButtonType.MomentaryPushIn)
				State = State == NSCellStateValue.On ? NSCellStateValue.Off : NSCellStateValue.On;
			base.PerformClick (sender);
		}
	}

	public class NSTextField : NSControl
	{
		public void SelectText (NSObject sender)
		{
			Window?.MakeFirstResponder (this);
		}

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

		public static NSColor FromCalibratedRgba (nfloat red, nfloat green, nfloat blue, nfloat alpha) => new NSColor (red, green, blue, alpha);

		public static NSColor SystemRed => new NSColor (1, (nfloat) 0.231f, (nfloat) 0.188f, 1);

		/// <summary>Named colours come from the app's asset catalog, which is not shipped: none is found.</summary>
		public static NSColor FromName (string name, NSBundle bundle) => null;
	}
}
