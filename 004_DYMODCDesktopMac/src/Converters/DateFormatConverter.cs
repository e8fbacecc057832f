/*
 * Renders the current moment in the given date format, using the current UI culture and the long
 * time format.
 */
using System;
using System.Globalization;
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.Mac.Converters
{
    public class DateFormatConverter
    {
        public static string Convert(EDateFormat value)
        {
            return DateUtility.GetDateString(DateTime.Now, value, CultureInfo.CurrentUICulture, ETimeFormat.LongTimeFormat, false);
        }
    }
}
