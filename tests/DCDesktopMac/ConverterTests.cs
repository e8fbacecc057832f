/*
 * Checks Mac value converters by calling them directly with sample values. They cover time text
 * for a date object, image names for printer and battery status icons, and whole-number slider
 * conversion.
 */
using System;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.DCDesktop.Mac.Converters;
using DYMO.DCDesktop.ViewModels.PrinterInfo;
using DYMO.LabelAPI;
using Xunit;

namespace DYMO.Tests.DCDesktopMac
{
    public class ConverterTests
    {
        [Fact]
        public void TimeOfADateObjectIsPaddedToTheWidthOfItsClock()
        {
            // An hour of 9 has one digit, so a leading space pads it to clock width: " 9:05 AM" on
            // the 12-hour clock.
            var label = new DateTimeObject { StaticDateTime = new DateTime(2024, 5, 1, 9, 5, 0), Use24HourTime = false };
            var converter = new DateTimeToFormattedTimeStringConverter(label);

            Assert.Equal(" 9:05 AM", converter.PropertyGetConverter(null));
            // The converter keeps the object and reads Use24HourTime on each call, so the next
            // result changes without a new converter.
            label.Use24HourTime = true;
            Assert.Equal(" 9:05", converter.PropertyGetConverter(null));
        }

        [Fact]
        public void PrinterStatusShowsItsConnectionImage()
        {
            var converter = new PrinterStatusIconToNSImageConverter();

            Assert.Equal("disconnected-14", converter.PropertyGetConverter(PrinterStatusIcon.Offline).Name);
            Assert.Equal("usb-14", converter.PropertyGetConverter(PrinterStatusIcon.Usb).Name);
            Assert.Equal("printer-14", converter.PropertyGetConverter(PrinterStatusIcon.Virtual).Name);
        }

        [Fact]
        public void BatteryStatusShowsLevelOrChargingImage()
        {
            var converter = new BatteryStatusIconToNSImageConverter();

            Assert.Equal("battery-3-14", converter.PropertyGetConverter(BatteryStatusIcon.Battery3).Name);
            Assert.Equal("battery-charging-14", converter.PropertyGetConverter(BatteryStatusIcon.Charging).Name);
        }

        [Fact]
        public void WholeNumberSliderTruncatesAndShowsNonNumbersAsZero()
        {
            var converter = new IntToDoubleConverter();

            // A string gives 0 even when its text is numeric.
            Assert.Equal(0d, converter.PropertyGetConverter("7"));
            // -2.9 becomes -2, truncated toward zero rather than rounded to -3.
            Assert.Equal(-2, converter.PropertySetConverter(-2.9));
        }
    }
}
