/*
 * One-way binding converter that turns a PrinterIcon into an image through PrinterImageHelper,
 * using a size flag fixed when the converter is built. Input that is not a PrinterIcon, including
 * null, produces an empty zero-size image. The reverse direction returns null.
 */
using System;
using AppKit;
using CoreGraphics;
using DYMO.DCDesktop.Mac.Helpers;
using DYMO.DCDesktop.ViewModels.PrinterInfo;

namespace DYMO.CrossPlatform.Common.MVVM.Binding.Converters
{
    public class PrinterIconToNSImageConverter: IValueConverter<NSImage>
    {
        /// <summary>
        /// Fixed for the life of the instance, so showing both large and small icons needs two
        /// converters.
        /// </summary>
        private readonly bool _isLarge;

        public PrinterIconToNSImageConverter(bool isLarge)
        {
            _isLarge = isLarge;
        }

        public Func<object, NSImage> PropertyGetConverter
        {
            get
            {
                return obj =>
                {
                    PrinterIcon icon;

                    if (obj is PrinterIcon)
                    {
                        icon = (PrinterIcon)obj;
                    }
                    else
                    {
                        // Returning an empty image instead of null keeps the bound control
                        // supplied with an image.
                        return new NSImage(CGSize.Empty);
                    }

                    return PrinterImageHelper.PrinterIconToNsImage(icon, _isLarge);
                };
            }
        }

        public Func<NSImage, object> PropertySetConverter
        {
            get
            {
                return s =>
                {
                    return null;
                };
            }
        }
    }
}
