/*
 * Shows the not-applicable state of the firmware update dialog. It declares no outlets, sets no
 * control properties and binds nothing to its view model, so everything it displays comes from its
 * nib.
 */
using AppKit;
using Foundation;
using ObjCRuntime;
using DYMO.Application.Mac.ViewControllers;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels.PrinterFirmwareUpdate;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Interactions;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs.PrinterFirmwareUpdate
{
    [Register("FirmwareUpdateNotApplicableController")]
    public class FirmwareUpdateNotApplicableController : BaseVMNoNewViewController<FirmwareUpdateNotApplicableViewModel>
    {
        public FirmwareUpdateNotApplicableController(NativeHandle handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public FirmwareUpdateNotApplicableController(NSCoder coder) : base(coder)
        {
        }

        public FirmwareUpdateNotApplicableController() : base("FirmwareUpdateNotApplicable", NSBundle.MainBundle)
        {
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            View.WantsLayer = true;
        }

        /// <summary>
        /// Left empty because no value or command from the view model appears in this view.
        /// </summary>
        protected override void InitializeBindings()
        {
        }
    }
}
