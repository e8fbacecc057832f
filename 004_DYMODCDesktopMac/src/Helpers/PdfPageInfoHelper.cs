/*
 * Renders the page described by a PdfPageInfo into an NSImage. The image is scaled to fit inside
 * the target size and keeps the page's aspect ratio.
 */
using System;
using System.IO;
using AppKit;
using CoreGraphics;
using Foundation;

namespace DYMO.DCDesktop.Mac.Helpers
{
	public static class PdfPageInfoHelper
	{
		public static NSImage AsImage(this PdfPageInfo pdfPageInfo)
		{
			if (string.IsNullOrEmpty(pdfPageInfo.Path) || !File.Exists(pdfPageInfo.Path))
			{
				throw new ArgumentOutOfRangeException("pdfPageInfo");
			}

			CGSize orignalSize = pdfPageInfo.OriginalSize;
			// A missing file, or a page index outside 0 to PageCount-1, throws
			// ArgumentOutOfRangeException.
			if (pdfPageInfo.PageNumber < 0 || pdfPageInfo.PageNumber >= pdfPageInfo.PageCount)
			{
				throw new ArgumentOutOfRangeException("pdfPageInfo");
			}

			CGSize size = pdfPageInfo.TargetSize;
			// This is a fit-inside scale. An original of 600x800 and a target of 100x100 give a
			// ratio of min(0.167, 0.125) = 0.125, so the image is 75x100.
			double ratio = Math.Min(size.Width / orignalSize.Width, size.Height / orignalSize.Height);

			CGSize actualSize = new CGSize(orignalSize.Width * ratio, orignalSize.Height * ratio);

			var localPdfPageInfo = pdfPageInfo;
			return NSImage.ImageWithSize(actualSize,
					false,
					dstRect =>
					{
						using (var context = NSGraphicsContext.CurrentContext)
						{
							// The area is filled white first, so transparent parts of the page
							// show as white.
							context.SaveGraphicsState();
							NSBezierPath path = new NSBezierPath();
							path.AppendPathWithRect(dstRect);
							NSColor.White.SetFill();
							path.Fill();
							context.RestoreGraphicsState();
						}

						// The file is read each time the handler runs, so it must still exist when
						// the image is drawn, not only when AsImage is called.
						using (var dataFromPath = NSData.FromFile(localPdfPageInfo.Path))
						using (var pdfImageRepFromData = new NSPdfImageRep(dataFromPath))
						{
							pdfImageRepFromData.CurrentPage = localPdfPageInfo.PageNumber;
							return pdfImageRepFromData.DrawInRect(dstRect, CGRect.Empty, NSCompositingOperation.SourceOver, 1f, false, null);
						}
					});
		}
	}
}
