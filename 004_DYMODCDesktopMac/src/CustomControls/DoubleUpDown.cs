/*
 * Double-valued up/down control. It defaults to a step of 1, a range of 0 to double.MaxValue, and
 * clamped stepping. Typed text is screened keystroke by keystroke by a nested formatter against
 * the control's current range. Parsed text updates Value.
 */
using CoreGraphics;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using Foundation;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("DoubleUpDown")]
    public class DoubleUpDown : BaseNumericUpDown<double>
    {
        public DoubleUpDown(CGRect frame) : base(frame)
        {
        }

        public DoubleUpDown(ObjCRuntime.NativeHandle handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public DoubleUpDown(NSCoder coder) : base(coder)
        {
        }

        /// <summary>
        /// A new formatter is created on each read. It keeps a reference to this control, so it
        /// reads MinValue and MaxValue at validation time.
        /// </summary>
        protected override NSFormatter InputFormatter
        {
            get { return new DoubleOnlyFormatter(this); }
        }

        protected override void SetDefaults()
        {
            Increment = 1;
            MinValue = 0;
            MaxValue = double.MaxValue;
        }

        protected override void OnDecrement()
        {
            // Clamps rather than wraps. With Value 0.5 and Increment 1, the result -0.5 becomes
            // MinValue 0.
            var value = Value - Increment;
            Value = (value < MinValue) ? MinValue : value;
        }

        protected override void OnIncrement()
        {
            var value = Value + Increment;
            Value = (value > MaxValue) ? MaxValue : value;
        }

        protected override void UpdateValueFromText(string text)
        {
            double dValue;
            // Text that does not parse leaves Value as it was.
            if (double.TryParse(text, out dValue))
            {
                Value = dValue;
            }
        }

        protected override NSNumber ConvertValueToNSNumber()
        {
            return NSNumber.FromDouble(Value);
        }

        private class DoubleOnlyFormatter : NSNumberFormatter
        {
            private readonly BaseNumericUpDown<double> _upDown;

            public DoubleOnlyFormatter(BaseNumericUpDown<double> upDown)
            {
                _upDown = upDown;
            }

            /// <summary>
            /// An empty field is allowed so the user can clear it. Any other partial text is
            /// rejected unless it parses and lies within range. With the default minimum of 0, a
            /// lone "-" is refused.
            /// </summary>
            public override bool IsPartialStringValid(string partialString, out string newString, out NSString error)
            {
                newString = null;
                error = null;

                if (string.IsNullOrEmpty(partialString))
                    return true;

                double number = 0;
                bool isValidNumber = double.TryParse(partialString, out number);

                return isValidNumber && number >= _upDown.MinValue && number <= _upDown.MaxValue;
            }
        }
    }
}
