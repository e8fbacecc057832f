/*
 * Combo box for choosing a CultureInfo that adds nothing to GenericComboBox beyond registering the
 * type with the Objective-C runtime, and each of its constructors simply forwards to the base.
 */
using CoreGraphics;
using System.Globalization;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    /// <summary>
    /// CultureInfo ComboBox
    /// </summary>
    [Register("CultureInfoComboBox")]
    public class CultureInfoComboBox : GenericComboBox<CultureInfo>
    {
        #region Constructors

        public CultureInfoComboBox(CGRect rect) : base(rect)
        {
        }

        public CultureInfoComboBox(NativeHandle handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public CultureInfoComboBox(NSCoder coder) : base(coder)
        {
        }

        #endregion
    }
}
