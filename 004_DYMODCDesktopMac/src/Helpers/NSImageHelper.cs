/*
 * Extension methods on AppKit images that rotate by quarter turns, crop to a DYMORect, and write
 * PNG data as a Base64 string or as a file. Rotate and Crop return images whose drawing handlers
 * draw the source image when the result is rendered.
 */
using System;
using System.Linq;
using AppKit;
using CoreGraphics;
using DYMO.LabelAPI;
using Foundation;

namespace DYMO.DCDesktop.Mac.Helpers
{
	public static class NSImageHelper
	{
		public static NSImage Rotate(this NSImage source, ERotation rotation)
		{
			// No rotation returns the same instance rather than a copy.
			if (rotation == ERotation.Rotation0)
			{
				return source;
			}

			// The canvas takes the rotated size, so 90 and 270 degrees swap width and height.
			return NSImage.ImageWithSize(Rotate(source.Size, rotation), false,
				dstRect =>
				{
					using (var context = NSGraphicsContext.CurrentContext)
					{
						context.SaveGraphicsState();
						var transform = new NSAffineTransform();
						// Translating, rotating and translating back turns the drawing about the
						// canvas centre, by the negated angle.
						transform.Translate(dstRect.Width / 2, dstRect.Height / 2);
						transform.RotateByDegrees(-ToDegree(rotation));
						transform.Translate(-dstRect.Width / 2, -dstRect.Height / 2);
						transform.Concat();
						// The source is centred on the canvas. For example, a 200x100 source
						// turned 90 degrees gets a 100x200 canvas and a srcRect origin of (-50,
						// 50), and its rotated area matches the canvas exactly.
						var srcRect = new CGRect((dstRect.Width - source.Size.Width) / 2, (dstRect.Height - source.Size.Height) / 2,
							source.Size.Width, source.Size.Height);

						source.Draw(srcRect, CGRect.Empty, NSCompositingOperation.Copy, 1.0f);
						context.RestoreGraphicsState();
					}

					return true;
				});
		}

		public static NSImage Crop(this NSImage source, DYMORect rect)
		{
			return NSImage.ImageWithSize(new CGSize(rect.Size.Width, rect.Size.Height),
					false,
					dstRect =>
					{
						// rect is read in the source image's coordinates and drawn into a canvas
						// of the same size, so pixels copy one to one.
						var srcRect = new CGRect((nfloat)rect.Left, (nfloat)rect.Top, (nfloat)rect.Size.Width, (nfloat)rect.Size.Height);
						source.Draw(dstRect, srcRect, NSCompositingOperation.Copy, 1.0f);
						return true;
					});
		}

		public static string AsBase64Png(this NSImage image)
		{
			if (null == image)
			{
				return string.Empty;
			}

			using (var rep = image.Representations().OfType<NSBitmapImageRep>().FirstOrDefault())
			{
				// An image with no bitmap representation is rebuilt from its TIFF data and the
				// method retries on that image.
				if (null == rep)
				{
					return AsBase64Png(new NSImage(image.AsTiff()));
				}

				using (var data = rep.RepresentationUsingTypeProperties(NSBitmapImageFileType.Png))
				{
					return data.GetBase64EncodedString(NSDataBase64EncodingOptions.None);
				}
			}
		}

		public static bool SaveAsPng(this AppKit.NSImage image, string imgFile)
		{
			if (null == image || string.IsNullOrEmpty(imgFile))
			{
				return false;
			}

			// Goes through TIFF data to get a bitmap representation to encode. Returns whether the
			// file was created.
			using (var imageRep = new NSBitmapImageRep(image.AsTiff()))
			{
				using (var dataForPng = imageRep.RepresentationUsingTypeProperties(NSBitmapImageFileType.Png))
				{
					return NSFileManager.DefaultManager.CreateFile(imgFile, dataForPng, null);
				}
			}
		}

		private static CGSize Rotate(this CGSize size, ERotation rotation)
		{
			switch (rotation)
			{
				case ERotation.Rotation0:
				case ERotation.Rotation180:
					return size;
				case ERotation.Rotation90:
				case ERotation.Rotation270:
					return new CGSize(size.Height, size.Width);
				default:
					throw new ArgumentOutOfRangeException("rotation");
			}
		}

		private static nfloat ToDegree(ERotation rotation)
		{
			switch (rotation)
			{
				case ERotation.Rotation0:
					return 0;
				case ERotation.Rotation90:
					return 90;
				case ERotation.Rotation180:
					return 180;
				case ERotation.Rotation270:
					return 270;
				default:
					throw new ArgumentOutOfRangeException("rotation");
			}
		}
	}
}
