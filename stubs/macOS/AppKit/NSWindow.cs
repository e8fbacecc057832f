// Stand-in for the Apple platform's windows (see stubs/README.md): a window that is shown writes
// one line with its title to standard output; nothing draws.
using System.Collections.Generic;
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

		public virtual string Title { get; set; }

		public bool IsVisible { get; private set; }

		public bool IsOpaque { get; set; } = true;

		public NSColor BackgroundColor { get; set; }

		public bool TitlebarAppearsTransparent { get; set; }

		public bool IsMovable { get; set; } = true;

		public NSWindowStyle StyleMask { get; set; } = NSWindowStyle.Titled | NSWindowStyle.Closable | NSWindowStyle.Resizable;

		/// <summary>The title bar's button of that kind; a borderless window has none.</summary>
		public NSButton StandardWindowButton (NSWindowButton b)
		{
			if (StyleMask == NSWindowStyle.Borderless)
				return null;
			if (!_standardButtons.TryGetValue (b, out var button))
				_standardButtons [b] = button = new NSButton ();
			return button;
		}

		public NSViewController ContentViewController {
			get => _contentViewController;
			set {
				_contentViewController = value;
				ContentView = value?.View;
			}
		}

		public NSView ContentView {
			get => _contentView;
			set {
				_contentView = value;
				if (value != null)
					value.Window = this;
			}
		}

		public void Center () { }

		public NSResponder FirstResponder { get; private set; }

		public bool MakeFirstResponder (NSResponder aResponder)
		{
			FirstResponder = aResponder;
			return true;
		}

		public void MakeKeyAndOrderFront (NSObject sender)
		{
			if (IsVisible)
				return;
			var content = ContentViewController;
			Title ??= content?.Title ?? NSBundle.MainBundle.InfoValue ("CFBundleName");
			content?.ViewWillAppear ();
			IsVisible = true;
			NSApplication.SharedApplication.WindowShown (this);
			content?.ViewDidAppear ();
		}

		public virtual void Close ()
		{
			if (!IsVisible)
				return;
			ContentViewController?.ViewWillDisappear ();
			IsVisible = false;
			ContentViewController?.ViewDidDisappear ();
			NSApplication.SharedApplication.WindowClosed (this);
		}
	}

	public class NSWindowController : NSResponder
	{
		public NSWindowController () { }

		public NSWindowController (NativeHandle handle) : base (handle) { }

		public NSWindowController (NSWindow window)
		{
			Window = window;
		}

		public NSWindow Window { get; set; }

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
