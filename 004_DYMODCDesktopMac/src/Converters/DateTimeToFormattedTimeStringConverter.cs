/*
 * Formats a label date-time object's static time as 12- or 24-hour text under the invariant
 * culture, left-padded to a fixed width. The bound value is ignored, and the reverse direction
 * returns the stored time unchanged.
 */
using System.Globalization;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.Mac.Converters
{
    public class DateTimeToFormattedTimeStringConverter : IValueConverter<string>
    {
        public DateTimeToFormattedTimeStringConverter(IDateTimeObject labelObject)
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
                    string formattedTime = DateUtility.GetTimeString(_labelObject.StaticDateTime, CultureInfo.InvariantCulture, _labelObject.Use24HourTime);
                    if (!_labelObject.Use24HourTime)
                    {
                        // A 7-character 12-hour result gains one leading space to reach 8; text of
                        // 8 or more characters is unchanged.
                        return formattedTime.PadLeft(8, ' ');
                    }
                    else
                    {
                        // 24-hour text is padded to 5, so a 4-character result gains one space.
                        return formattedTime.PadLeft(5, ' ');
                    }
				};
			}
		}

		public System.Func<string, object> PropertySetConverter
		{
			get
			{
                return (string s) => { return _labelObject.StaticDateTime; };
			}
		}

		
	}
}
