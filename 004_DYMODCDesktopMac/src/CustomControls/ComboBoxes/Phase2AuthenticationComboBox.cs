/*
 * Combo box registered for Interface Builder that lists every Phase2Authentication value by its
 * display name; all behavior comes from LocalizableEnumComboBox, and the constructors only pass
 * their arguments on.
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
    [Register("Phase2AuthenticationComboBox")]
    public class Phase2AuthenticationComboBox : LocalizableEnumComboBox<Phase2Authentication>
    {
        public Phase2AuthenticationComboBox(CGRect rect) : base(rect) { }
        public Phase2AuthenticationComboBox(ObjCRuntime.NativeHandle handle) : base(handle) { }
        [Export("initWithCoder:")]
        public Phase2AuthenticationComboBox(Foundation.NSCoder coder) : base(coder) { }
    }
}
