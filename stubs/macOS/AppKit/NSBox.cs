// Stand-in for the Apple platform's boxes (see stubs/README.md): a box keeps what is set and holds
// its content view; nothing draws.
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
	public class NSBox : NSView
	{
		NSView _contentView;

		public NSBox () { }

		public NSBox (NativeHandle handle) : base (handle) { }

		public NSBox (NSCoder coder) : base (coder) { }

		public NSBox (CGRect frameRect) : base (frameRect) { }

		public NSBoxType BoxType { get; set; }

		public NSBorderType BorderType { get; set; }

		public NSTitlePosition TitlePosition { get; set; }

		public virtual string Title { get; set; } = string.Empty;

		public NSColor BorderColor { get; set; }

		public NSColor FillColor { get; set; }

		public nfloat BorderWidth { get; set; }

		public nfloat CornerRadius { get; set; }

		public bool Transparent { get; set; }

		public CGSize ContentViewMargins { get; set; }

		/// <summary>A box comes with a content view, as one made in code or decoded does.</summary>
		public NSView ContentView {
			get {
				if (_contentView == null)
					ContentView = new NSView ();
				return _contentView;
			}
			set {
				_contentView?.RemoveFromSuperview ();
				_contentView = value;
				if (value != null)
					AddSubview (value);
			}
		}

		/// <summary>With no border or title drawn here, the frame is the content frame.</summary>
		public void SetFrameFromContentFrame (CGRect contentFrame)
		{
			Frame = contentFrame;
		}
	}

	public enum NSBoxType : ulong
	{
		NSBoxPrimary = 0,
		NSBoxSeparator = 2,
		NSBoxCustom = 4,
	}

	public enum NSBorderType : ulong
	{
		NoBorder = 0,
		LineBorder = 1,
		BezelBorder = 2,
		GrooveBorder = 3,
	}

	public enum NSTitlePosition : ulong
	{
		NoTitle = 0,
		AtTop = 2,
	}
}
