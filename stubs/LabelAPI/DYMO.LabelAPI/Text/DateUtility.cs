// Stand-in for the label engine's date formatting (see stubs/README.md).
using System;
using System.Globalization;

namespace DYMO.LabelAPI
{
    /// <summary>Formats dates and times as date/time objects print them.</summary>
    public static class DateUtility
    {
        public static string GetDateString(DateTime value, EDateFormat dateFormat, CultureInfo culture, ETimeFormat timeFormat, bool use24HourTime)
        {
            string time = use24HourTime ? "HH:mm" : "h:mm tt";
            if (timeFormat == ETimeFormat.LongTimeFormat)
                time = use24HourTime ? "HH:mm:ss" : "h:mm:ss tt";
            string timeText = value.ToString(time, culture);
            if (timeFormat == ETimeFormat.Time)
                return timeText;
            string date = dateFormat switch
            {
                EDateFormat.LongDate => culture.DateTimeFormat.LongDatePattern,
                EDateFormat.MonthDayYear => "MM/dd/yyyy",
                EDateFormat.DayMonthYear => "dd/MM/yyyy",
                EDateFormat.YearMonthDay => "yyyy-MM-dd",
                EDateFormat.MonthYear => culture.DateTimeFormat.YearMonthPattern,
                EDateFormat.DayOfWeek => "dddd",
                EDateFormat.MonthDay => culture.DateTimeFormat.MonthDayPattern,
                _ => culture.DateTimeFormat.ShortDatePattern,
            };
            string dateText = value.ToString(date, culture);
            return timeFormat == ETimeFormat.None ? dateText : dateText + " " + timeText;
        }
    }
}
