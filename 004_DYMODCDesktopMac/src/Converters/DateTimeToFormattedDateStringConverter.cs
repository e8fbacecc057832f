/*
 * Formats a label date-time object's static date with that object's own format, under the
 * invariant culture.
 */
using System.Globalization;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.Mac.Converters
{
    public class DateTimeToFormattedDateStringConverter : IValueConverter<string>
    {
        public DateTimeToFormattedDateStringConverter(IDateTimeObject labelObject)
        {
            _labelObject = labelObject;
        }

        private IDateTimeObject _labelObject;

		public System.Func<object, string> PropertyGetConverter
		{
			get
			{
				return (object obj) =>
				{
                    // The bound value is ignored; the text comes from the object captured at
                    // construction.
                    return DateUtility.GetDateString(_labelObject.Format, _labelObject.StaticDateTime, CultureInfo.InvariantCulture);
				};
			}
		}

		public System.Func<string, object> PropertySetConverter
		{
			get
			{
                // Entered text is discarded, and the object's current static date is returned
                // unchanged.
                return (string s) => { return _labelObject.StaticDateTime; };
			}
		}
	}
}
