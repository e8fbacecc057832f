// Stand-in for the Apple platform's images (see stubs/README.md): an image keeps its size and
// nothing draws; an image's bitmap is blank, of that size.
using System;
using System.IO;
using CoreGraphics;
using Foundation;
using SkiaSharp;

namespace AppKit
{
	public class NSImage : NSObject
	{
		public NSImage () { }

		public NSImage (CGSize size)
		{
			Size = size;
		}

		/// <summary>The image in the file, sized as the file says; a file that cannot be read gives an empty image.</summary>
		public NSImage (string fileName)
		{
			if (!File.Exists (fileName))
				return;
			using var stream = File.OpenRead (fileName);
			Size = SizeOf (stream);
		}

		/// <summary>The image the data holds: the image it came from, else the image its bytes encode.</summary>
		public NSImage (NSData data)
		{
			Size = data.Image?.Size ?? SizeOf (new MemoryStream (data.Bytes));
		}

		public CGSize Size { get; set; }

		public string Name { get; set; }

		/// <summary>No image resources ship with the stand-in: a named image is a blank placeholder.</summary>
		public static NSImage ImageNamed (string name) => new NSImage (new CGSize (0, 0)) { Name = name };

		public static NSImage FromStream (Stream stream) => new NSImage (SizeOf (stream));

		/// <summary>An image of that size; nothing draws, so the handler is not called.</summary>
		public static NSImage ImageWithSize (CGSize size, bool flipped, NSCustomImageRepDrawingHandler drawingHandler) => new NSImage (size);

		public NSImageRep [] Representations () => new NSImageRep [] { new NSBitmapImageRep (AsTiff ()) };

		public NSData AsTiff () => new NSData { Image = this };

		public void Draw (CGRect dstSpacePortionRect, CGRect srcSpacePortionRect, NSCompositingOperation op, nfloat requestedAlpha) { }

		static CGSize SizeOf (Stream stream)
		{
			using var codec = SKCodec.Create (stream);
			return codec == null ? CGSize.Empty : new CGSize (codec.Info.Width, codec.Info.Height);
		}
	}

	public delegate bool NSCustomImageRepDrawingHandler (CGRect dstRect);

	public class NSImageRep : NSObject
	{
		public CGSize Size { get; set; }
	}

	public class NSBitmapImageRep : NSImageRep
	{
		public NSBitmapImageRep (NSData data)
		{
			Size = new NSImage (data).Size;
		}

		/// <summary>A blank bitmap of the image's size, encoded (PNG only here).</summary>
		public NSData RepresentationUsingTypeProperties (NSBitmapImageFileType storageType)
		{
			if (storageType != NSBitmapImageFileType.Png)
				throw new NotSupportedException ($"The stand-in encodes PNG only, not {storageType}");
			using var bitmap = new SKBitmap (Math.Max (1, (int) Size.Width), Math.Max (1, (int) Size.Height));
			using var data = bitmap.Encode (SKEncodedImageFormat.Png, 100);
			return new NSData { Bytes = data.ToArray () };
		}
	}

	/// <summary>No PDF is read here: a document has one empty page.</summary>
	public class NSPdfImageRep : NSImageRep
	{
		public NSPdfImageRep (NSData pdfData) { }

		public nint PageCount => 1;

		public nint CurrentPage { get; set; }

		public bool DrawInRect (CGRect dstSpacePortionRect, CGRect srcSpacePortionRect, NSCompositingOperation op, nfloat requestedAlpha, bool respectContextIsFlipped, NSDictionary hints) => true;
	}

	public enum NSBitmapImageFileType : ulong
	{
		Tiff = 0,
		Bmp = 1,
		Gif = 2,
		Jpeg = 3,
		Png = 4,
	}

	/// <summary>A transform that keeps nothing: nothing draws.</summary>
	public class NSAffineTransform : NSObject
	{
		public void Translate (nfloat deltaX, nfloat deltaY) { }

		public void RotateByDegrees (nfloat angle) { }

		public void Concat () { }
	}
}
