using Foundation;

namespace DYMO.DCDesktop.Mac.Formatters
{
    /// <summary>
    /// Lets a text field take at most a given number of characters: a keystroke that would make
    /// the text longer is rejected.
    /// </summary>
    public class MaxLengthFormatter : NSFormatter
    {
        private readonly uint _maxLength;

        public MaxLengthFormatter(uint maxLength)
        {
            _maxLength = maxLength;
        }

        public override string StringFor(NSObject value)
        {
            return value?.ToString() ?? string.Empty;
        }

        public override bool GetObjectValue(out NSObject obj, string str, out NSString error)
        {
            obj = new NSString(str ?? string.Empty);
            error = null;
            return true;
        }

        public override bool IsPartialStringValid(string partialString, out string newString, out NSString error)
        {
            newString = null;
            error = null;
            return (partialString ?? string.Empty).Length <= _maxLength;
        }
    }
}
