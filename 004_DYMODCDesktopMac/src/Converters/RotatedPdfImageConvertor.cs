/*
 * Renders one fixed page of a PDF as an NSImage at whatever rotation the binding supplies. The
 * helper and page number are set once in the constructor, so each instance serves a single page,
 * and each bound ERotation value triggers a fresh high-quality render through IPDFViewHelper.
 */
using System;
using AppKit;
using CoreGraphics;
using DYMO.Application.AllPlatforms.Interfaces;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.Mac.Converters
{
    public class RotatedPdfImageConvertor : IValueConverter<NSImage>
    {
        private readonly IPDFViewHelper _pdfViewHelper;
        private readonly int _pageNumber;

        public RotatedPdfImageConvertor(IPDFViewHelper pdfViewHelper, int pageNumber)
        {
            _pdfViewHelper = pdfViewHelper;
            _pageNumber = pageNumber;
        }
        #region IValueConverter<NSImage> implementation

        public Func<object, NSImage> PropertyGetConverter => new Func<object, NSImage>(obj =>
        {   
            // Any value that is not an ERotation, null included, yields an empty NSImage instead
            // of a render.
            if (obj is ERotation)
            {
                ERotation rotation = (ERotation)obj;

                return _pdfViewHelper.GetHiQualityImage<NSImage>(_pageNumber, rotation);
            }

            return new NSImage();
        });

        public Func<NSImage, object> PropertySetConverter => new Func<NSImage, object>(image =>
        {
            throw new NotImplementedException();
        });

        #endregion
    }
}
