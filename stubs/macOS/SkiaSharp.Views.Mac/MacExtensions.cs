// Stand-in for SkiaSharp.Views.Mac, SkiaSharp's bridge to the Apple platform (see
// stubs/README.md): an image made from a bitmap has the bitmap's size; nothing draws.
using AppKit;
using CoreGraphics;

namespace SkiaSharp.Views.Mac
{
	public static class MacExtensions
	{
		public static NSImage ToNSImage (this SKBitmap skiaBitmap)
		{
			return new NSImage (new CGSize (skiaBitmap.Width, skiaBitmap.Height));
		}
	}
}
