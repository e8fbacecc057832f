// Stand-in for the Apple platform's windows (see stubs/README.md): a window that is shown writes
// one line with its title to standard output; nothing draws.
using System;
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
	public class NSWindow : NSResponder
	{
		NSViewController _contentViewController;
		NSView _contentView;
		readonly Dictionary<NSWindowButton, NSButton> _standardButtons = new Dictionary<NSWindowButton, NSButton> ();

		public NSWindow () { }

		public NSWindow (NativeHandle handle) : base (handle) { }

		public NSWindow (NSCoder coder) { }

		public NSWindow (CGRect contentRect, NSWindowStyle aStyle, NSBackingStore bufferingType, bool deferCreation)
		{
			Frame = contentRect;
			StyleMask = aStyle;
		}

		public CGRect Frame { get; private set; }

		public virtual void SetFrame (CGRect frameRect, bool display)
		{
			Frame = frameRect;
		}

		public void SetFrameOrigin (CGPoint aPoint) => SetFrame (new CGRect (aPoint, Frame.Size), true);

		public void SetContentSize (CGSize aSize) => SetFrame (new CGRect (Frame.Location, aSize), true);

		public virtual bool CanBecomeKeyWindow => true;

		public virtual bool CanBecomeMainWindow => StyleMask != NSWindowStyle.Borderless;

		public event EventHandler DidResignKey;

		/// <summary>Another window became key, or this one closed.</summary>
		internal void ResignKey () => DidResignKey?.Invoke (this, EventArgs.Empty);

		/// <summary>No pointer here: the location of the last mouse event the window was sent.</summary>
		public CGPoint MouseLocationOutsideOfEventStream { get; private set; }

		/// <summary>Screen and window coordinates are the same here: windows sit at the origin.</summary>
		public CGPoint ConvertPointFromScreen (CGPoint point) => point;

		public void SelectNextKeyView (NSObject sender) { }

		public void EnableCursorRects () { }

		public void DisableCursorRects () { }

		public void ResetCursorRects () { }

		public void MakeKeyWindow () { }

		public virtual void ToggleFullScreen (NSObject sender) { }

		readonly HashSet<NSTrackingArea> _entered = new HashSet<NSTrackingArea> ();

		/// <summary>
		/// A mouse event moves the pointer; a moved pointer tells the owners of the tracking areas
		/// it enters or leaves, as AppKit does.
		/// </summary>
		public virtual void SendEvent (NSEvent theEvent)
		{
			if (theEvent.Type != NSEventType.KeyDown)
				MouseLocationOutsideOfEventStream = theEvent.LocationInWindow;
			if (theEvent.Type != NSEventType.MouseMoved)
				return;
			IEnumerable<NSView> Views (NSView view) => view == null ? Enumerable.Empty<NSView> () : view.Subviews.SelectMany (Views).Prepend (view);
			foreach (var (view, area) in Views (ContentView).SelectMany (v => v.TrackingAreas ().Select (a => (v, a))).ToList ()) {
				if (!area.Options.HasFlag (NSTrackingAreaOptions.MouseEnteredAndExited) || area.Owner is not NSView owner)
					continue;
				var rect = area.Options.HasFlag (NSTrackingAreaOptions.InVisibleRect) ? view.Bounds : area.Rect;
				if (rect.Contains (view.ConvertPointFromView (theEvent.LocationInWindow, null))) {
					if (_entered.Add (area))
						owner.MouseEntered (theEvent);
				} else if (_entered.Remove (area))
					owner.MouseExited (theEvent);
			}
		}

		public INSWindowDelegate Delegate { get; set; }

		public NSWindowController WindowController { get; internal set; }

		public NSWindowLevel Level { get; set; }

		public bool IsMiniaturized { get; private set; }

		public void Deminiaturize (NSObject sender) => IsMiniaturized = false;

		public NSWindowTitleVisibility TitleVisibility { get; set; }

		string _title;

		/// <summary>A shown window whose title changes writes its line again, as its title bar shows it.</summary>
		public virtual string Title {
			get => _title;
			set {
				var changed = value != _title;
				_title = value;
				if (IsVisible && changed)
					WriteLine ();
			}
		}

		/// <summary>
		/// Writes the title as the title bar shows it: the window's, else a text placed in the title
		/// bar; a window with neither yet writes its line once its title is set.
		/// </summary>
		internal void WriteLine ()
		{
			var shown = string.IsNullOrEmpty (Title) ? _titleBar.Subviews.OfType<NSTextField> ().FirstOrDefault ()?.StringValue : Title;
			if (!string.IsNullOrEmpty (shown))
				Console.WriteLine ($"window: {shown}");
		}

		public bool IsVisible { get; private set; }

		public bool IsOpaque { get; set; } = true;

		public NSColor BackgroundColor { get; set; }

		public bool TitlebarAppearsTransparent { get; set; }

		public bool IsMovable { get; set; } = true;

		public NSWindowStyle StyleMask { get; set; } = NSWindowStyle.Titled | NSWindowStyle.Closable | NSWindowStyle.Resizable;

		/// <summary>The view of the title bar, which holds its buttons.</summary>
		readonly NSView _titleBar = new NSView ();

		/// <summary>The title bar's button of that kind; a borderless window has none.</summary>
		public NSButton StandardWindowButton (NSWindowButton b)
		{
			if (StyleMask == NSWindowStyle.Borderless)
				return null;
			if (!_standardButtons.TryGetValue (b, out var button)) {
				_standardButtons [b] = button = new NSButton ();
				_titleBar.AddSubview (button);
			}
			return button;
		}

		public NSViewController ContentViewController {
			get => _contentViewController;
			set {
				_contentViewController = value;
				ContentView = value?.View;
				// Content set on a shown window appears at once.
				if (IsVisible)
					value?.View.TellControllers (true);
			}
		}

		public NSView ContentView {
			get => _contentView;
			set {
				_contentView = value;
				if (value != null) {
					value.Window = this;
					value.TellMovedToWindow ();
				}
			}
		}

		public void Center () { }

		public NSResponder FirstResponder { get; private set; }

		/// <summary>
		/// As in AppKit, the old responder is asked to resign and the new one to become first
		/// responder; a text field that accepts edits through the window's field editor, which
		/// then is the first responder.
		/// </summary>
		public bool MakeFirstResponder (NSResponder aResponder)
		{
			if (aResponder == FirstResponder)
				return true;
			if (FirstResponder != null && !FirstResponder.ResignFirstResponder ())
				return false;
			if (aResponder != null && !aResponder.BecomeFirstResponder ()) {
				FirstResponder = null;
				return false;
			}
			EditedField = aResponder as NSTextField;
			if (EditedField != null) {
				FieldEditor.Value = EditedField.StringValue;
				FirstResponder = FieldEditor;
			} else
				FirstResponder = aResponder;
			return true;
		}

		/// <summary>The text view that edits whichever text field is being edited.</summary>
		internal NSTextView FieldEditor { get; } = new NSTextView ();

		internal NSTextField EditedField { get; private set; }

		public void MakeKeyAndOrderFront (NSObject sender)
		{
			if (IsVisible)
				return;
			var content = ContentViewController;
			Title ??= content?.Title ?? NSBundle.MainBundle.InfoValue ("CFBundleName");
			IsVisible = true;
			content?.View.TellControllers (true);
			NSApplication.SharedApplication.WindowShown (this);
		}

		/// <summary>The close button: the delegate is asked (windowShouldClose:), and the window closes unless it refuses.</summary>
		public void PerformClose (NSObject sender)
		{
			var asked = NSApplication.ExportedMethod (Delegate as NSObject, "windowShouldClose:");
			if (asked == null || (bool) asked.Invoke (Delegate, new object [] { this }))
				Close ();
		}

		bool _closing;

		/// <summary>A window that is closing ignores another close (one its content asks for while it disappears).</summary>
		public virtual void Close ()
		{
			if (!IsVisible || _closing)
				return;
			_closing = true;
			ContentViewController?.View.TellControllers (false);
			IsVisible = false;
			_closing = false;
			NSApplication.SharedApplication.WindowClosed (this);
		}
	}

	public class NSWindowController : NSResponder
	{
		public NSWindowController () { }

		public NSWindowController (NativeHandle handle) : base (handle) { }

		public NSWindowController (NSCoder coder) { }

		/// <summary>No nib is shipped: the window is a plain window, its content the view controller registered under the nib's name if there is one.</summary>
		public NSWindowController (string windowNibName, NSObject owner) : this (new NSWindow ())
		{
			var type = NSStoryboard.FindRegisteredType (windowNibName + "Controller", owner?.GetType ().Assembly) ?? NSStoryboard.FindRegisteredType (windowNibName, owner?.GetType ().Assembly);
			if (type != null && typeof (NSViewController).IsAssignableFrom (type))
				Window.ContentViewController = (NSViewController) NSStoryboard.Create (type);
			Outlets.Fill (this, null);
		}

		public NSWindowController (NSWindow window)
		{
			Window = window;
			if (window != null)
				window.WindowController = this;
		}

		public NSWindow Window { get; set; }

		/// <summary>A window controller of a storyboard comes with its window (a plain one unless its scene gives one).</summary>
		internal NSWindowController WithWindow (NSWindow window = null)
		{
			if (Window == null) {
				Window = window ?? new NSWindow ();
				Window.WindowController = this;
			}
			return this;
		}

		public string WindowFrameAutosaveName { get; set; }

		public NSViewController ContentViewController {
			get => Window?.ContentViewController;
			set => Window.ContentViewController = value;
		}

		public virtual void ShowWindow (NSObject sender)
		{
			Window?.MakeKeyAndOrderFront (sender);
		}

		public virtual void Close ()
		{
			Window?.Close ();
		}
	}
}
