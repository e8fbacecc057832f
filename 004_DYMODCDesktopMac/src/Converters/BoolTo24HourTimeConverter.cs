/*
 * Produces a sample of the current clock time for a 24-hour setting: true fills the localized
 * military-time text, false the standard-time text.
 */
using System;
using DYMO.CrossPlatform.Common.Misc;
using DYMO.DCDesktop.Resources.Localization;

namespace DYMO.DCDesktop.Mac.Converters
{
    public class BoolTo24HourTimeConverter
    {
        public static string Convert(bool value)
        {
            if (value)
            {
                return string.Format(EditPropertiesLoc.MilitaryTime, DateTime.Now.ToString("HH:mm").ToNativeNumber());
            }
            else
            {
                // At 13:05, HH:mm gives 13:05, while h:mm tt gives 1:05 followed by the culture's
                // PM designator.
                return string.Format(EditPropertiesLoc.StandardTime, DateTime.Now.ToString("h:mm tt").ToNativeNumber());
            }
        }
    }
}
