/*
 * One-way binding converter that turns a PrinterStatusIcon into a named image for display. Input
 * that is not a PrinterStatusIcon, including null, produces an empty zero-size image. Each of the
 * six listed status values has its own image name, and any other value throws. The reverse
 * direction returns null.
 */
using System;
using AppKit;
using CoreGraphics;
using DYMO.DCDesktop.ViewModels.PrinterInfo;

namespace DYMO.CrossPlatform.Common.MVVM.Binding.Converters
{
    public class PrinterStatusIconToNSImageConverter : IValueConverter<NSImage>
    {
        public Func<object, NSImage> PropertyGetConverter
        {
            get
            {
                return obj =>
                {
                    PrinterStatusIcon icon;

                    if (obj is PrinterStatusIcon)
                    {
                        icon = (PrinterStatusIcon)obj;
                    }
                    else
                    {
                        // Null input also ends up here, because an is-check on null is false.
                        return new NSImage(CGSize.Empty);
                    }

                    switch (icon)
                    {
                        case PrinterStatusIcon.Offline:
                            return NSImage.ImageNamed("disconnected-14");
                        case PrinterStatusIcon.Virtual:
                            // A virtual printer is shown with the generic printer image rather
                            // than a connection-type image.
                            return NSImage.ImageNamed("printer-14");
                        case PrinterStatusIcon.Lan:
                            return NSImage.ImageNamed("lan-14");
                        case PrinterStatusIcon.Wifi:
                            return NSImage.ImageNamed("wifi-14");
                        case PrinterStatusIcon.Usb:
                            return NSImage.ImageNamed("usb-14");
                        case PrinterStatusIcon.Bluetooth:
                            return NSImage.ImageNamed("bluetooth-14");
                        default:
                            // A status value outside the six handled cases throws rather than
                            // showing an empty image.
                            throw new ArgumentOutOfRangeException();
                    }
                };
            }
        }

        public Func<NSImage, object> PropertySetConverter
        {
            get
            {
                return s =>
                {
                    // The image is ignored, so the status cannot be written back through the
                    // binding.
                    return null;
                };
            }
        }
    }
}
