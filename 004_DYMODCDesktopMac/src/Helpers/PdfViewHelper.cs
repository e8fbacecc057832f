/*
 * Keeps a private copy of one PDF and renders its pages as thumbnails, as full-size images, or as
 * pre-scaled and rotated images; it can also crop a rotated image to Base64 PNG. OriginalFile must
 * be set first. Setting it creates a random temp folder, copies the file into it, and reads the
 * page count and size from the copy, which every render call then uses. After DeleteTempFiles
 * removes that folder, the drawing handlers of images already returned can no longer read the
 * file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AppKit;
using CoreGraphics;
using DYMO.Application.AllPlatforms.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.LabelAPI;
using Foundation;

namespace DYMO.DCDesktop.Mac.Helpers
{
	[DYMOExport(typeof(IPDFViewHelper), false)]
	public class PdfViewHelper : IPDFViewHelper
	{
		string _tempPdfLocation;
		string _tempForlderLocation;
		CGSize _originalSize;
		string _originalFileName;
		int _pageCount;
		readonly nfloat THUMBNAIL_SIZE = 100;
		ISet<string> _previewImageFiles = new HashSet<string>();

		/// <summary>
		/// Scale factor used only by GetHiQualityImage. The value 1.0 keeps the page's original
		/// size.
		/// </summary>
		public double PreScaleImage{ get; set; } = 1.0;

		public PdfViewHelper()
		{
		}

		public string OriginalFile
		{
			get
			{
				return _originalFileName;
			}
			set
			{
				// Each assignment makes a new temp folder and replaces the stored folder location,
				// so DeleteTempFiles removes only the latest folder.
				_originalFileName = value;
				InitTempFolder();
				CopyOriginalFileToTemp();
			}
		}

		public List<string> PreviewImageFiles
		{
			get { 
				return _previewImageFiles.ToList ();
			}
		}

		public int PageCount
		{
			get
			{
				return _pageCount;
			}
		}

		public void DeleteTempFiles()
		{
			if (!string.IsNullOrEmpty(_tempForlderLocation) && Directory.Exists(_tempForlderLocation))
			{
				Directory.Delete(_tempForlderLocation, true);
			}
		}

		/// <summary>
		/// Returns an empty string when source is not an NSImage. Rotation happens before cropping,
		/// so rect is in rotated coordinates.
		/// </summary>
		public string GetBase64StringFromSourceCropped(object source, DYMORect rect, ERotation rotation)
		{
			NSImage nsImage = source as NSImage;
			if (null == nsImage)
			{
				return string.Empty;
			}

			var image = nsImage.Rotate(rotation).Crop(rect);
			return image.AsBase64Png();
		}

		public T GetThumbnail<T>(int pageNumber) where T : class
		{
			// Fits the page inside a 100-point square. For example, a 612x792 page gives a ratio
			// of 100/792 ≈ 0.126, which is about 77x100.
			double ratio = Math.Min(THUMBNAIL_SIZE / _originalSize.Width, THUMBNAIL_SIZE / _originalSize.Height);
			return PdfPageInfoHelper.AsImage(new PdfPageInfo
			{
				Path = _tempPdfLocation,
				PageNumber = pageNumber,
				TargetSize = new CGSize(_originalSize.Width * ratio, _originalSize.Height * ratio),
				OriginalSize = _originalSize,
				PageCount = _pageCount
			}) as T;
		}

		public T GetImage<T>(int pageNumber) where T : class
		{
			return PdfPageInfoHelper.AsImage(new PdfPageInfo
			{
				Path = _tempPdfLocation,
				PageNumber = pageNumber,
				TargetSize = new CGSize(_originalSize.Width, _originalSize.Height),
				OriginalSize = _originalSize,
				PageCount = _pageCount
			}) as T;
		}

		public T GetHiQualityImage<T>(int pageNumber, ERotation rotation) where T : class
		{
			return PdfPageInfoHelper.AsImage(new PdfPageInfo
			{
				Path = _tempPdfLocation,
				PageNumber = pageNumber,
				TargetSize = new CGSize(_originalSize.Width * PreScaleImage, _originalSize.Height * PreScaleImage),
				OriginalSize = _originalSize,
				PageCount = _pageCount
			}).Rotate(rotation) as T;
		}

		private void InitTempFolder()
		{
			_tempForlderLocation = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(_tempForlderLocation);
		}

		private void CopyOriginalFileToTemp()
		{
			// The copy's name gets a "temp_$" prefix, and AsImage later checks that this path
			// exists.
			_tempPdfLocation = Path.Combine(_tempForlderLocation, "temp_$" + Path.GetFileName(OriginalFile));
			File.Copy(OriginalFile, _tempPdfLocation);

			using (var dataFromPath = Foundation.NSData.FromFile(_tempPdfLocation))
			using (var pdfImageRepFromData = new NSPdfImageRep(dataFromPath))
			{
				_pageCount = (int)pdfImageRepFromData.PageCount;
				_originalSize = pdfImageRepFromData.Size;
			}
		}
	}
}
