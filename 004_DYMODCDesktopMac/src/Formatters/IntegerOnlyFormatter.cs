using System;
using System.Globalization;
using Foundation;

namespace DYMO.DCDesktop.Mac.Formatters
{
    /// <summary>
    /// Lets a text field take only whole numbers in a range (any whole number by default).
    /// Out-of-range input is clamped; an emptied field shows 0, or the nearest bound when 0 is
    /// outside the range.
    /// </summary>
    public class IntegerOnlyFormatter : NSNumberFormatter
    {
        private readonly int _minValue;
        private readonly int _maxValue;

        public IntegerOnlyFormatter() : this(int.MinValue, int.MaxValue)
        {
        }

        public IntegerOnlyFormatter(int minValue, int maxValue)
        {
            _minValue = minValue;
            _maxValue = maxValue;
        }

        public override bool IsPartialStringValid(string partialString, out string newString, out NSString error)
        {
            newString = null;
            error = null;

            if (string.IsNullOrEmpty(partialString))
            {
                newString = Math.Clamp(0, _minValue, _maxValue).ToString(CultureInfo.CurrentCulture);
                return false;
            }

            if (!int.TryParse(partialString, NumberStyles.Integer, CultureInfo.CurrentCulture, out int number))
            {
                return false;
            }

            int clamped = Math.Clamp(number, _minValue, _maxValue);
            if (clamped != number)
            {
                newString = clamped.ToString(CultureInfo.CurrentCulture);
                return false;
            }
            return true;
        }
    }
}
