/*
 * Float up/down control. It follows the same step, clamp and parse pattern as the other numeric
 * up/downs, with a range of 0 to float.MaxValue. Input is screened by a shared FloatOnlyFormatter.
 */
using CoreGraphics;
using DYMO.DCDesktop.Mac.CustomControls;
using Foundation;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("FloatUpDown")]
    public class FloatUpDown : BaseNumericUpDown<float>
    {
        public FloatUpDown(CGRect frame) : base(frame)
        {
        }

        public FloatUpDown(ObjCRuntime.NativeHandle handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public FloatUpDown(NSCoder coder) : base(coder)
        {
        }

        protected override NSFormatter InputFormatter
        {
            // The formatter receives MinValue and MaxValue by value. Each instance checks against
            // the range in force when this getter ran.
            get { return new Formatters.FloatOnlyFormatter(MinValue, MaxValue); }
        }

        protected override void SetDefaults()
        {
            Increment = 1;
            MinValue = 0;
            MaxValue = float.MaxValue;
        }

        protected override void OnDecrement()
        {
            var value = Value - Increment;
            // With Value 0.3 and Increment 1, the result -0.7 is clamped to MinValue 0.
            Value = (value < MinValue) ? MinValue : value;
        }

        protected override void OnIncrement()
        {
            var value = Value + Increment;
            Value = (value > MaxValue) ? MaxValue : value;
        }

        protected override void UpdateValueFromText(string text)
        {
            float fValue;
            // Text that does not parse leaves Value as it was.
            if (float.TryParse(text, out fValue))
            {
                Value = fValue;
            }
        }

        protected override NSNumber ConvertValueToNSNumber()
        {
            return NSNumber.FromFloat(Value);
        }
    }
}
