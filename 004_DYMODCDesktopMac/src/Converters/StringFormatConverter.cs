/*
 * Holds four string converters for one-way display bindings, each built around a value fixed in
 * its constructor. Three fill a composite format string with an int, an address list's name or any
 * object, and each of them puts a default in place of null before formatting. The fourth builds a
 * localized character count from a string's length and a maximum.
 */
using System;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.CrossPlatform.Common.Misc;

namespace DYMO.DCDesktop.Mac.Converters
{
    /// <summary>
    /// Formats a bound number through a composite format whose {0} slot takes an int.
    /// </summary>
    public class IntToStringFormatConverter : IValueConverter<string>
    {
        private string _format;

        public IntToStringFormatConverter(string format)
        {
            _format = format;
        }

        #region IValueConverter<string> implementation

        public Func<object, string> PropertyGetConverter
        {
            get
            {
                return new Func<object, string>(p =>
                {
                    // Null becomes 0, and other values go through Convert.ToInt32, which rounds
                    // half to even, so with format "{0} copies" a value of 2.5 shows "2 copies"
                    // and 3.5 shows "4 copies".
                    return String.Format(_format, p != null ? Convert.ToInt32(p) : 0);
                });
            }
        }

        public Func<string, object> PropertySetConverter
        {
            get
            {
                return new Func<string, object>(p =>
                {
                    // Edited text is returned as the same string, not parsed back to an int.
                    return p;
                });
            }
        }
        #endregion
    }

    public class AddressListToStringFormatConverter : IValueConverter<string>
    {
        private string _format;

        public AddressListToStringFormatConverter(string format)
        {
            _format = format;
        }

        #region IValueConverter<string> implementation

        public Func<object, string> PropertyGetConverter
        {
            get
            {
                return new Func<object, string>(p =>
                {
                    // Null yields an empty name, so format "List: {0}" shows "List: " when no
                    // address list is bound.
                    return String.Format(_format, p != null ? (p as DYMO.AddressBook.AddressList).Name : string.Empty);
                });
            }
        }

        public Func<string, object> PropertySetConverter
        {
            get
            {
                return new Func<string, object>(p =>
                {
                    return p;
                });
            }
        }
        #endregion
    }


    public class StringFormatConverter : IValueConverter<string>
    {
        private string _format;

        public StringFormatConverter(string format)
        {
            _format = format;
        }

        #region IValueConverter<string> implementation

        public Func<object, string> PropertyGetConverter
        {
            get
            {
                return new Func<object, string>(p =>
                {
                    // Null is replaced by an empty string, and any other value is formatted
                    // through its own ToString, as String.Format does for each argument.
                    return String.Format(_format, p != null ? p : string.Empty);
                });
            }
        }

        public Func<string, object> PropertySetConverter
        {
            get
            {
                return new Func<string, object>(p =>
                {
                    throw new NotImplementedException();
                });
            }
        }

        #endregion
    }


    public class StringToCharCountStringConverter : IValueConverter<string>
    {
        /// <summary>
        /// Upper bound shown next to the current length; this converter only displays it and does
        /// not shorten the text.
        /// </summary>
        private int _maxLength;

        public StringToCharCountStringConverter(int maxLength)
        {
            _maxLength = maxLength;
        }

        #region IValueConverter<string> implementation

        public Func<object, string> PropertyGetConverter
        {
            get
            {
                return new Func<object, string>(obj =>
                {
                    var objStr = obj as string;
                    // The localized CharCount template gets the length first and the maximum
                    // second, each passed through PersianConversion.ToNativeNumber with the
                    // default thread culture; for "abc" and a maximum of 40 the arguments come
                    // from 3 and 40.
                    return string.Format(DYMO.DCDesktop.Resources.Localization.EditPropertiesLoc.CharCount,
                        PersianConversion.ToNativeNumber(objStr.Length, System.Globalization.CultureInfo.DefaultThreadCurrentCulture),
                        PersianConversion.ToNativeNumber(_maxLength, System.Globalization.CultureInfo.DefaultThreadCurrentCulture));
                });
            }
        }

        public Func<string, object> PropertySetConverter
        {
            get
            {
                return new Func<string, object>(i =>
                {
                    return "";
                });
            }
        }

        #endregion
    }
}
