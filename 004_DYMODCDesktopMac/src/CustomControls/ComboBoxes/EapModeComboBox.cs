/*
 * Combo box registered for Interface Builder that lists every EapMode value by its display name;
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
    [Register("EapModeComboBox")]
    public class EapModeComboBox : LocalizableEnumComboBox<EapMode>
    {
        public EapModeComboBox(CGRect rect) : base(rect) { }
        public EapModeComboBox(ObjCRuntime.NativeHandle handle) : base(handle) { }
        [Export("initWithCoder:")]
        public EapModeComboBox(Foundation.NSCoder coder) : base(coder) { }
    }
}
