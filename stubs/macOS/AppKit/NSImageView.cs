// Stand-in for the Apple platform's image view (see stubs/README.md): it keeps its image; nothing
// draws.
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
	public class NSImageView : NSControl
	{
		public NSImageView () { }

		public NSImageView (NativeHandle handle) : base (handle) { }

		public NSImageView (NSCoder coder) : base (coder) { }

		public NSImageView (CGRect frameRect) : base (frameRect) { }

		public virtual NSImage Image { get; set; }

		public NSImageAlignment ImageAlignment { get; set; }
	}

	public enum NSImageAlignment : ulong
	{
		Center = 0,
	}
}
