/*
 * Integer up/down control with a step of 1, a range of 0 to int.MaxValue, and clamped stepping.
 * Its nested formatter does more than reject input. It replaces empty or out-of-range text with
 * the nearest limit, so the field always shows an in-range integer or the last accepted text.
 */
using CoreGraphics;
using Foundation;
namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("IntegerUpDown")]
    public class IntegerUpDown : BaseNumericUpDown<int>
    {
        public IntegerUpDown(CGRect frame) : base(frame)
        {
        }

        public IntegerUpDown(ObjCRuntime.NativeHandle handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public IntegerUpDown(NSCoder coder) : base(coder)
        {
        }

        protected override NSFormatter InputFormatter
        {
            // A new formatter is created on each read. It reads MinValue and MaxValue from this
            // control when it validates.
            get { return new IntegerOnlyFormatter(this); }
        }

        protected override void SetDefaults()
        {
            Increment = 1;
            MinValue = 0;
            MaxValue = int.MaxValue;
        }

        protected override void OnDecrement()
        {
            var value = Value - Increment;
            // Clamps at the lower limit. With Value 0 and Increment 1, the result -1 becomes 0.
            Value = (value < MinValue) ? MinValue : value;
        }

        protected override void OnIncrement()
        {
            var value = Value + Increment;
            Value = (value > MaxValue) ? MaxValue : value;
        }

        protected override void UpdateValueFromText(string text)
        {
            int iValue;
            // Text that does not parse leaves Value as it was.
            if (int.TryParse(text, out iValue))
            {
                Value = iValue;
            }
        }

        protected override NSNumber ConvertValueToNSNumber()
        {
            return NSNumber.FromInt32(Value);
        }

        private class IntegerOnlyFormatter : NSNumberFormatter
        {
            private readonly BaseNumericUpDown<int> _upDown;

            public IntegerOnlyFormatter(BaseNumericUpDown<int> upDown)
            {
                _upDown = upDown;
            }

            /// <summary>
            /// Returning false with a non-null newString makes the field show newString. With a
            /// range of 0–100: clearing the field shows "0", typing "150" shows "100", and "5a" is
            /// refused while the prior text stays.
            /// </summary>
            public override bool IsPartialStringValid(string partialString, out string newString, out NSString error)
            {
                newString = null;
                error = null;

                if (string.IsNullOrEmpty(partialString))
                {
                    // An empty field is not allowed to stay empty. It is refilled with the
                    // minimum.
                    newString = _upDown.MinValue.ToString();
                    return false;
                }
                else
                {
                    int number = 0 ;
                    bool isValidNumber = int.TryParse(partialString, out number);

                    if (isValidNumber)
                    {
                        if (number < _upDown.MinValue)
                        {
                            newString = _upDown.MinValue.ToString();
                            return false;
                        }
                        else if (number > _upDown.MaxValue)
                        {
                            newString = _upDown.MaxValue.ToString();
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    else
                    {
                        // Text that does not parse is refused without a replacement, so the field
                        // keeps what it had.
                        return false;
                    }
                }
            }
        }
    }
}
