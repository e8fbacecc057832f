using System.Globalization;
using System.Linq;

namespace DYMO.CrossPlatform.Common.Misc
{
    /// <summary>
    /// Numbers shown in Persian are written in Persian digits; other cultures keep the digits
    /// 0-9.
    /// </summary>
    public static class PersianConversion
    {
        private const char PersianZero = '\u06F0';

        /// <param name="culture">The culture shown; null means the current culture.</param>
        public static string ToNativeNumber(int number, CultureInfo culture = null)
        {
            return ToNativeNumber(number.ToString(CultureInfo.InvariantCulture), culture);
        }

        /// <param name="culture">The culture shown; null means the current culture.</param>
        public static string ToNativeNumber(uint number, CultureInfo culture = null)
        {
            return ToNativeNumber(number.ToString(CultureInfo.InvariantCulture), culture);
        }

        /// <param name="culture">The culture shown; null means the current culture.</param>
        public static string ToNativeNumber(this string number, CultureInfo culture = null)
        {
            if ((culture ?? CultureInfo.CurrentCulture).TwoLetterISOLanguageName != "fa")
                return number;
            return new string(number.Select(c => c >= '0' && c <= '9' ? (char)(PersianZero + c - '0') : c).ToArray());
        }

        /// <summary>
        /// Persian digits back to 0-9, so that the text parses as a number.
        /// </summary>
        public static string ToNormalNumber(this string number)
        {
            return new string(number.Select(c => c >= PersianZero && c <= PersianZero + 9 ? (char)('0' + c - PersianZero) : c).ToArray());
        }
    }
}
