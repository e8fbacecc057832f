/*
 * Combo box registered for Interface Builder that lists every Cipher value by its display name;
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
    [Register("CipherComboBox")]
    public class CipherComboBox : LocalizableEnumComboBox<Cipher>
    {
        public CipherComboBox(CGRect rect) : base(rect) { }
        public CipherComboBox(ObjCRuntime.NativeHandle handle) : base(handle) { }
        [Export("initWithCoder:")]
        public CipherComboBox(Foundation.NSCoder coder) : base(coder) { }
    }
}
