// Stand-in for the Apple platform's scroll and clip views (see stubs/README.md): the clip view
// holds the document view; nothing scrolls on screen.
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
	public class NSScrollView : NSView
	{
		NSClipView _contentView;

		public NSScrollView () { }

		public NSScrollView (NativeHandle handle) : base (handle) { }

		public NSScrollView (NSCoder coder) : base (coder) { }

		public NSScrollView (CGRect frameRect) : base (frameRect) { }

		public NSClipView ContentView {
			get {
				if (_contentView == null)
					ContentView = new NSClipView (Bounds);
				return _contentView;
			}
			set {
				_contentView?.RemoveFromSuperview ();
				_contentView = value;
				AddSubview (value);
			}
		}

		public NSView DocumentView {
			get => ContentView.DocumentView;
			set => ContentView.DocumentView = value;
		}

		public CGSize ContentSize => ContentView.Frame.Size;

		public bool HasVerticalScroller { get; set; }
		public bool HasHorizontalScroller { get; set; }
		public bool AutohidesScrollers { get; set; }
		public bool AutomaticallyAdjustsContentInsets { get; set; } = true;
		public bool UsesPredominantAxisScrolling { get; set; } = true;
		public bool DrawsBackground { get; set; } = true;
		public NSBorderType BorderType { get; set; }
	}

	public class NSClipView : NSView
	{
		NSView _documentView;

		public NSClipView () { }

		public NSClipView (NativeHandle handle) : base (handle) { }

		public NSClipView (NSCoder coder) : base (coder) { }

		public NSClipView (CGRect frameRect) : base (frameRect) { }

		public NSView DocumentView {
			get => _documentView;
			set {
				_documentView?.RemoveFromSuperview ();
				_documentView = value;
				if (value != null)
					AddSubview (value);
			}
		}

		public bool DrawsBackground { get; set; } = true;

		/// <summary>
		/// Returns the proposed bounds unchanged in this stub, unlike AppKit, whose clip view
		/// constrains them against the document view.
		/// </summary>
		public virtual CGRect ConstrainBoundsRect (CGRect proposedBounds) => proposedBounds;
	}

	public struct NSEdgeInsets
	{
		public NSEdgeInsets (nfloat top, nfloat left, nfloat bottom, nfloat right)
		{
			Top = top;
			Left = left;
			Bottom = bottom;
			Right = right;
		}

		public nfloat Top;
		public nfloat Left;
		public nfloat Bottom;
		public nfloat Right;
	}
}
