// Stand-in for the label engine's date formatting (see stubs/README.md).
using System;
using System.Globalization;

namespace DYMO.LabelAPI
{
    /// <summary>Formats dates and times as date/time objects print them.</summary>
    public static class DateUtility
    {
        /// <summary>The time as hours and minutes, 24-hour or with AM/PM.</summary>
        public static string GetTimeString(DateTime value, CultureInfo culture, bool use24HourTime, bool seconds = false)
        {
            string time = use24HourTime ? "H:mm" : "h:mm tt";
            return value.ToString(seconds ? time.Replace("mm", "mm:ss") : time, culture);
        }

        /// <summary>The date alone, without the time.</summary>
        public static string GetDateString(EDateFormat dateFormat, DateTime value, CultureInfo culture) => GetDateString(value, dateFormat, culture, ETimeFormat.None, false);

        public static string GetDateString(DateTime value, EDateFormat dateFormat, CultureInfo culture, ETimeFormat timeFormat, bool use24HourTime)
        {
            string timeText = GetTimeString(value, culture, use24HourTime, timeFormat == ETimeFormat.LongTimeFormat);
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
