/*
 * Turns a bound printer into its NSImage for one-way bindings: the value is read as IPrinter,
 * PrinterImageHelper maps it to an image name, and NSImage.ImageNamed loads that image.
 */
using System;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.LabelAPI.Interfaces;
using AppKit;
using DYMO.DCDesktop.Mac.Helpers;

namespace DYMO.DCDesktop.Mac.Converters
{
    public class PrinterToNSImageConverter : IValueConverter<NSImage>
    {
        #region IValueConverter<NSImage> implementation

        public Func<object, NSImage> PropertyGetConverter
        {
            get
            {
                return new Func<object, NSImage>(obj =>
                {
                    // The two flags are passed positionally to ImageName, and a value that is not
                    // an IPrinter reaches it as null.
                    return NSImage.ImageNamed(PrinterImageHelper.ImageName(obj as IPrinter, true, false));
                });
            }
        }

        public Func<NSImage, object> PropertySetConverter
        {
            get
            {
                return new Func<NSImage, object>(image =>
                {
                    return null;
                });
            }
        }
        #endregion


    }
}
