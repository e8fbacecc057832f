/*
 * Converts between .NET DateTime and Foundation NSDate, which counts seconds from the fixed UTC
 * reference instant held in _reference.
 */
using System;
using AppKit;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.LabelAPI;
using Foundation;

namespace DYMO.DCDesktop.Mac.Converters
{
    public class DateTimeToNSDateConverter : IValueConverter<NSDate>
    {
        private static DateTime _reference = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public Func<object, NSDate> PropertyGetConverter
        {
            get 
            {
                return (object obj) =>
                {
                    // The value is converted to UTC first, so local times line up with the UTC
                    // reference. A value one day after the reference gives 86400 seconds.
                    return NSDate.FromTimeIntervalSinceReferenceDate(((((DateTime)obj).ToUniversalTime()) - _reference).TotalSeconds);
                };
            }
        }

        public Func<NSDate, object> PropertySetConverter
        {
			get 
			{
				return (NSDate s) =>
				{
                    // The seconds are added back to the reference and returned as local time, so a
                    // round trip yields a Local-kind DateTime.
                    return _reference.AddSeconds(s.SecondsSinceReferenceDate).ToLocalTime();
				};
			}
		}
	}
}
