/*
 * Turns a bound printer into an NSImage showing its battery state, for one-way bindings: the
 * printer's PrinterCommunication is read as IBattery, PrinterImageHelper picks an image name from
 * it, and NSImage.ImageNamed loads that image.
 */
using System;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.LabelAPI.Interfaces;
using AppKit;
using DYMO.DCDesktop.Mac.Helpers;

namespace DYMO.DCDesktop.Mac.Converters
{
    public class PrinterBatteryStatusToNSImageConverter : IValueConverter<NSImage>
    {
        #region IValueConverter<NSImage> implementation

        public Func<object, NSImage> PropertyGetConverter
        {
            get
            {
                return new Func<object, NSImage>(obj =>
                {
                    // The as IBattery cast gives null when the communication object does not
                    // implement IBattery, and that null is what the helper receives.
                    return NSImage.ImageNamed(PrinterImageHelper.BatteryImageName((obj as IPrinter).PrinterCommunication as DYMO.LabelAPI.Public.Interfaces.IBattery));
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
