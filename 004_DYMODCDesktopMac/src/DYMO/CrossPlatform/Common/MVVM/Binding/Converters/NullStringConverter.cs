/*
 * Two-way string binding converter. The getter turns null into an empty string and any other
 * object into its ToString text; the setter passes the string back unchanged.
 */
using System;

namespace DYMO.CrossPlatform.Common.MVVM.Binding.Converters
{
    public class NullStringConverter: IValueConverter<string>
    {
        public Func<object, string> PropertyGetConverter
        {
            get
            {
                return obj =>
                {
                    return obj != null ? obj.ToString() : string.Empty;
                };
            }
        }

        public Func<string, object> PropertySetConverter
        {
            get
            {
                return s =>
                {
                    return s;
                };
            }
        }
    }
}
