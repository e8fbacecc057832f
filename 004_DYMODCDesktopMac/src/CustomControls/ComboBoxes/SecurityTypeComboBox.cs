/*
 * Combo box registered for Interface Builder that lists every SecurityType value by its display
 * name; all behavior comes from LocalizableEnumComboBox, and the constructors only pass their
 * arguments on.
 */
using AppKit;
using CoreGraphics;
using Foundation;
using DYMO.CrossPlatform.Common;
using DYMO.DCDesktop.ViewModels.NetworkConfigureVMs;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;

namespace DYMO.DCDesktop.Mac.CustomControls.ComboBoxes
{
    [Register("SecurityTypeComboBox")]
    public class SecurityTypeComboBox : LocalizableEnumComboBox<SecurityType>
    {
        public SecurityTypeComboBox(CGRect rect) : base(rect) { }
        public SecurityTypeComboBox(ObjCRuntime.NativeHandle handle) : base(handle) { }
        [Export("initWithCoder:")]
        public SecurityTypeComboBox(Foundation.NSCoder coder) : base(coder) { }
    }
}
