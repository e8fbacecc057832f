/*
 * Two-way converter between a DataString and its Text. The getter reads Text, and the setter wraps
 * the string in a new DataString.
 */
using System;
using DYMO.LabelAPI;

namespace DYMO.CrossPlatform.Common.MVVM.Binding.Converters
{
    public class StringToDataStringConverter : IValueConverter<string>
    {
        public Func<object, string> PropertyGetConverter
        {
            get
            {
                return obj =>
                {
                    // Requires a non-null DataString: for any other input, "as" yields null and
                    // reading Text throws a NullReferenceException.
                    return (obj as DataString).Text;
                };
            }
        }

        public Func<string, object> PropertySetConverter
        {
            get
            {
                return s =>
                {
                    return new DataString(s);
                };
            }
        }
    }
}
