/*
 * Combo box registered for Interface Builder that lists every IpType value by its display name;
 * all behavior comes from LocalizableEnumComboBox, and the constructors only pass their arguments
 * on.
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
    [Register("IpTypeComboBox")]
    public class IpTypeComboBox : LocalizableEnumComboBox<IpType>
    {
        public IpTypeComboBox(CGRect rect) : base(rect) { }
        public IpTypeComboBox(ObjCRuntime.NativeHandle handle) : base(handle) { }
        [Export("initWithCoder:")]
        public IpTypeComboBox(Foundation.NSCoder coder) : base(coder) { }
    }
}
