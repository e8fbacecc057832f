/*
 * Shows the success state of the firmware update dialog: a fixed localized header plus the
 * installed version and release date, bound one way from the view model. It has no button and
 * sends nothing back to the view model. SetControlProperties and InitializeBindings both use
 * outlets that the nib connects.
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
    [Register("FirmwareUpdateInstallSuccessController")]
    public class FirmwareUpdateInstallSuccessController : BaseVMNoNewViewController<FirmwareUpdateInstallSuccessViewModel>
    {
        public FirmwareUpdateInstallSuccessController(NativeHandle handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public FirmwareUpdateInstallSuccessController(NSCoder coder) : base(coder)
        {
        }

        public FirmwareUpdateInstallSuccessController() : base("FirmwareUpdateInstallSuccess", NSBundle.MainBundle)
        {
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            View.WantsLayer = true;
        }

        protected override void SetControlProperties()
        {
            // Uses the plain SmallHeadLine style, where the failed and blocked dialogs use the
            // error style.
            _headerLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallHeadLine);
            _headerLabel.Selectable = false;
            _headerLabel.StringValue = PrinterFirmwareUpdateLoc.FirmwareUpdated;

            _releasDateLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallLabel);
            _releasDateLabel.Selectable = false;

            _versionLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallLabel);
            _versionLabel.Selectable = false;
        }

        protected override void InitializeBindings()
        {
            // Displays InstalledVersion, the version now on the printer, rather than the
            // AvailableVersion shown by the other dialogs. The main-thread delivery lets the view
            // model raise changes from any thread.
            Bindings.Add(Binding<string>.Create()
                .FromSource(ViewModel, nameof(FirmwareUpdateInstallSuccessViewModel.InstalledVersion))
                .ToDestination(_versionLabel, nameof(_versionLabel.StringValue))
                .OneWay()
                .OnMainThread()
                .Bind());

            Bindings.Add(Binding<string>.Create()
                .FromSource(ViewModel, nameof(FirmwareUpdateInstallSuccessViewModel.InstalledReleaseDate))
                .ToDestination(_releasDateLabel, nameof(_releasDateLabel.StringValue))
                .OneWay()
                .OnMainThread()
                .Bind());
        }

        [Outlet]
        private NSTextField _headerLabel { get; set; }

        [Outlet]
        private NSTextField _releasDateLabel { get; set; }

        [Outlet]
        private NSTextField _versionLabel { get; set; }

        /// <summary>
        /// Disposes and clears the three outlets; the null checks make repeated calls harmless.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_headerLabel != null)
            {
                _headerLabel.Dispose();
                _headerLabel = null;
            }

            if (_releasDateLabel != null)
            {
                _releasDateLabel.Dispose();
                _releasDateLabel = null;
            }

            if (_versionLabel != null)
            {
                _versionLabel.Dispose();
                _versionLabel = null;
            }
        }
    }
}
