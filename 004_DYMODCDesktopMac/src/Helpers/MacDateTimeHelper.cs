/*
 * Converts between Foundation NSDate and .NET DateTime, merges a date with a parsed time of day,
 * and builds hour lists for a time picker. Each public static method forwards to one private
 * instance, which holds no state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Foundation;

namespace DYMO.DCDesktop.Mac.Helpers
{
	public class MacDateTimeHelper 
	{
		private static readonly MacDateTimeHelper _instance = new MacDateTimeHelper();

		private DateTime NSDateToDateTimeInternal(NSDate dateParam)
		{
			// NSDate counts seconds from the reference date built here in UTC, so adding them to
			// it and calling ToLocalTime gives local wall-clock time.
			DateTime start = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			return start.AddSeconds(dateParam.SecondsSinceReferenceDate).ToLocalTime();
		}

		private NSDate DateTimeToNSDateInternal(DateTime dateTimeParam)
		{
			DateTime start = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			// This reverses the conversion above. The value is turned into UTC first, so a
			// DateTime of Unspecified kind is treated as local time.
			return NSDate.FromTimeIntervalSinceReferenceDate((dateTimeParam.ToUniversalTime() - start).TotalSeconds);
		}

		private DateTime GenerateDateTimeWithDateAndTimeAmPmInternal(DateTime date, string stringHourMinute = "")
		{
			// With no time string the result is midnight of the given date, because the date
			// argument's own time part is dropped.
			if (string.IsNullOrWhiteSpace(stringHourMinute))
			{
				return new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
			}
			// The invariant culture parses "1:00 PM" as 13:00. Any date in the string is ignored,
			// and text that cannot be parsed throws FormatException.
			var time = DateTime.Parse(stringHourMinute, CultureInfo.InvariantCulture).TimeOfDay;
			return new DateTime(date.Year, date.Month, date.Day, time.Hours, time.Minutes, time.Seconds);
		}

		private IEnumerable<string> GetTimePickerDataInternal(bool use24HourTime = false)
		{
			List<string> list = new List<string>();

			if (use24HourTime)
			{
				for(int i = 0; i < 24; ++i)
				{
					// Gives "0:00" through "23:00" with no leading zeros.
					list.Add(i.ToString() + ":00");
				}
			}
			else
			{
				list.AddRange(_instance.GetAmPmTimePickerDataInternal("AM"));
				list.AddRange(_instance.GetAmPmTimePickerDataInternal("PM"));
			}

			return list;
		}

		private IEnumerable<string> GetAmPmTimePickerDataInternal(string amPm)
		{
			List<string> array = new List<string>();
			// Each half starts at 12, so the full 12-hour list is "12:00 AM", "1:00 AM" … "11:00
			// AM", then the same 12 hours in PM, 24 entries in all.
			array.Add("12:00 " + amPm);
			for (int i = 1; i < 12; ++i)
			{
				array.Add(i.ToString() + ":00 " + amPm);
			}
			return array;
		}

		public static DateTime NSDateToDateTime(NSDate date)
		{
			return _instance.NSDateToDateTimeInternal(date);
		}

		public static NSDate DateTimeToNSDate(DateTime dateTime)
		{
			return _instance.DateTimeToNSDateInternal(dateTime);
		}

		public static DateTime GenerateDateTimeWithDateAndTimeAmPm(DateTime date, string stringHourMinute = "")
		{
			return _instance.GenerateDateTimeWithDateAndTimeAmPmInternal(date, stringHourMinute);
		}

		public static IEnumerable<string> GetTimePickerData(bool use24HourTime = false)
		{
			return _instance.GetTimePickerDataInternal(use24HourTime);
		}

		public static IEnumerable<string> GetAmPmTimePickerData(string amPm)
		{
			return _instance.GetAmPmTimePickerDataInternal(amPm);
		}
	}
}
