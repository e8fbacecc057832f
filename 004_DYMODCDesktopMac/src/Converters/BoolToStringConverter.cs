/*
 * Shows one of two texts fixed at construction for a boolean source.
 */
using System;
using DYMO.CrossPlatform.Common.MVVM.Binding;

namespace DYMO.DCDesktop.Mac.Converters
{
    public class BoolToStringConverter : IValueConverter<string>
    {
        public BoolToStringConverter(string trueText, string falseText)
        {
            _trueText = trueText;
            _falseText = falseText;
        }

        private string _trueText;
        private string _falseText;

        public Func<object, string> PropertyGetConverter
        {
            get
            {
                return (object obj) =>
                {
                    // A null or non-bool source throws on the unboxing cast.
                    return ((bool)obj) ? _trueText : _falseText;
                };
            }
        }

        public Func<string, object> PropertySetConverter
        {
            get
            {
                // The reverse direction ignores the text and returns false, so a two-way binding
                // writes false back whatever was entered.
                return (string s) => { return false; };
            }
        }
    }
}
