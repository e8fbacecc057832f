/*
 * One-way binding converter that turns a BatteryStatusIcon value into a named image for display.
 * Input that is not a BatteryStatusIcon, including null, produces an empty zero-size image. The
 * ten level values and Charging each map to their own image, and any other value throws. The
 * reverse direction ignores the image and returns null, so a bound control cannot write a battery
 * state back.
 */
using System;
using AppKit;
using CoreGraphics;
using DYMO.DCDesktop.ViewModels.PrinterInfo;

namespace DYMO.CrossPlatform.Common.MVVM.Binding.Converters
{
    public class BatteryStatusIconToNSImageConverter : IValueConverter<NSImage>
    {
        public Func<object, NSImage> PropertyGetConverter
        {
            get
            {
                // A new delegate is built on each property read; it captures no state, so callers
                // may cache it or not.
                return obj =>
                {
                    BatteryStatusIcon icon;

                    if (obj is BatteryStatusIcon)
                    {
                        icon = (BatteryStatusIcon)obj;
                    }
                    else
                    {
                        // An empty image is returned rather than null, so the bound control always
                        // receives an image object.
                        return new NSImage(CGSize.Empty);
                    }

                    switch (icon)
                    {
                        case BatteryStatusIcon.Battery0:
                            // Level n maps to the name "battery-n-14"; for example, Battery3 gives
                            // "battery-3-14". The image is looked up by name from the app's
                            // resources.
                            return NSImage.ImageNamed("battery-0-14");
                        case BatteryStatusIcon.Battery1:
                            return NSImage.ImageNamed("battery-1-14");
                        case BatteryStatusIcon.Battery2:
                            return NSImage.ImageNamed("battery-2-14");
                        case BatteryStatusIcon.Battery3:
                            return NSImage.ImageNamed("battery-3-14");
                        case BatteryStatusIcon.Battery4:
                            return NSImage.ImageNamed("battery-4-14");
                        case BatteryStatusIcon.Battery5:
                            return NSImage.ImageNamed("battery-5-14");
                        case BatteryStatusIcon.Battery6:
                            return NSImage.ImageNamed("battery-6-14");
                        case BatteryStatusIcon.Battery7:
                            return NSImage.ImageNamed("battery-7-14");
                        case BatteryStatusIcon.Battery8:
                            return NSImage.ImageNamed("battery-8-14");
                        case BatteryStatusIcon.Battery9:
                            return NSImage.ImageNamed("battery-9-14");
                        case BatteryStatusIcon.Charging:
                            return NSImage.ImageNamed("battery-charging-14");
                        default:
                            // Any value outside the eleven listed cases, such as an undefined
                            // number cast to the enum, throws here instead of falling back to the
                            // empty image.
                            throw new ArgumentOutOfRangeException();
                    }
                };
            }
        }

        public Func<NSImage, object> PropertySetConverter
        {
            get
            {
                // The incoming image is discarded.
                return s =>
                {
                    return null;
                };
            }
        }
    }
}
