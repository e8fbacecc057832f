using System.Globalization;
using Foundation;

namespace DYMO.DCDesktop.Mac.Formatters
{
    /// <summary>
    /// Lets a text field take only numbers between a minimum and a maximum. Out-of-range input is
    /// clamped, as the integer formatter of <c>IntegerUpDown</c> does.
    /// </summary>
    public class FloatOnlyFormatter : NSNumberFormatter
    {
        private readonly float _minValue;
        private readonly float _maxValue;

        public FloatOnlyFormatter(float minValue, float maxValue)
        {
            _minValue = minValue;
            _maxValue = maxValue;
        }

        /// <summary>
        /// Returning false with newString set makes the field show newString instead of the
        /// edit. Returning false with newString null rejects the keystroke.
        /// </summary>
        public override bool IsPartialStringValid(string partialString, out string newString, out NSString error)
        {
            newString = null;
            error = null;

            // An emptied field snaps back to the minimum instead of staying blank.
            if (string.IsNullOrEmpty(partialString))
            {
                newString = _minValue.ToString(CultureInfo.CurrentCulture);
                return false;
            }

            if (!float.TryParse(partialString, NumberStyles.Float, CultureInfo.CurrentCulture, out float number))
            {
                return false;
            }

            if (number < _minValue)
            {
                newString = _minValue.ToString(CultureInfo.CurrentCulture);
                return false;
            }

            if (number > _maxValue)
            {
                newString = _maxValue.ToString(CultureInfo.CurrentCulture);
                return false;
            }

            return true;
        }
    }
}
