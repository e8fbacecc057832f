// Stand-in for the label engine's date/time and day-of-week enums (see stubs/README.md).
namespace DYMO.LabelAPI
{
    public enum EDateFormat
    {
        ShortDate,
        LongDate,
        MonthDayYear,
        DayMonthYear,
        YearMonthDay,
        MonthYear,
        DayOfWeek,
        MonthDay,
    }

    /// <summary>Which time part a date/time object prints.</summary>
    public enum ETimeFormat
    {
        /// <summary>The date only.</summary>
        None,
        /// <summary>The time only.</summary>
        Time,
        /// <summary>The date and the time.</summary>
        DateAndTime,
        /// <summary>The date and the time with seconds.</summary>
        LongTimeFormat,
    }

    /// <summary>The day a Day-of-the-Week label is for.</summary>
    public enum EDayOfTheWeek { NoDay, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday, Sunday }
}
