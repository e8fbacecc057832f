// Stand-in for the Apple platform's images (see stubs/README.md): an image keeps its size and
// nothing draws.
using CoreGraphics;
using Foundation;

namespace AppKit
{
	public class NSImage : NSObject
	{
		public NSImage (CGSize size)
		{
			Size = size;
		}

		public CGSize Size { get; set; }

		/// <summary>No image resources ship with the stand-in: a named image is a blank placeholder.</summary>
		public static NSImage ImageNamed (string name) => new NSImage (new CGSize (0, 0));
	}
}
