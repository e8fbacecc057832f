/*
 * Loads the connection image for a printer by getting an image name from PrinterImageHelper and
 * resolving it with NSImage.ImageNamed.
 */
using System;
using AppKit;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.DCDesktop.Mac.Helpers;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.Mac.Converters
{
    public class PrinterStatusToNSImageConverter : IValueConverter<NSImage>
    {
        public Func<object, NSImage> PropertyGetConverter
        {
            get
            {
                return (object obj) =>
                {
                    // A source that is not an IPrinter reaches the helper as null.
                    return NSImage.ImageNamed(PrinterImageHelper.ConnectionImageName(obj as IPrinter));
                };
            }
        }

        public Func<NSImage, object> PropertySetConverter
        {
            get
            {
                return (NSImage image) =>
                {
                    // Images are not converted back; null is written instead.
                    return null;
                };
            }
        }
    }
}
