/*
 * Shows a number as text, optionally through a composite format given at construction, and parses
 * text back with int.Parse.
 */
using System;
using AppKit;
using DYMO.CrossPlatform.Common.MVVM.Binding;

namespace DYMO.DCDesktop.Mac.Converters
{
    public class IntToStringConverter : IValueConverter<string>
    {

        private string _format;

        public IntToStringConverter(string formattedString = null)
        {
            _format = formattedString;
        }

        public Func<object, string> PropertyGetConverter
        {
            get 
            { 
                return (object obj) => 
                { 
                    // With the format "{0} pt", the value 12 shows as "12 pt"; without a format,
                    // ToString is used. A null source throws.
                    return string.IsNullOrEmpty(_format) ? obj.ToString() : string.Format(_format, obj.ToString());
                }; 
            }
        }

        public Func<string, object> PropertySetConverter
        {
			get
			{
				// Non-numeric or out-of-range text throws.
				return (string s) => { return int.Parse(s.ToString()) as object; };
			}
		}
	}
}
