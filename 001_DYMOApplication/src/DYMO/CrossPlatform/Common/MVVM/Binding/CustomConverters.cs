using System.Globalization;

namespace DYMO.CrossPlatform.Common.MVVM.Binding
{
    /// <summary>
    /// Conversions used as converter functions.
    /// </summary>
    public static class CustomConverters
    {
        /// <summary>
        /// Reads an int from text that may carry group separators of the current culture, such as
        /// "1,200".
        /// </summary>
        public static int ConvertFormattedStringToInt(object input)
        {
            return int.Parse(input.ToString(), NumberStyles.Integer | NumberStyles.AllowThousands, CultureInfo.CurrentCulture);
        }

        public static object ConvertIntToString(int input)
        {
            return input.ToString(CultureInfo.CurrentCulture);
        }
    }
}
