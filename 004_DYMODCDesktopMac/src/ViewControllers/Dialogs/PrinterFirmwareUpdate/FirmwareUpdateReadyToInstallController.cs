/*
 * Shows the ready-to-install state of the firmware update dialog. It has a fixed header, a fixed
 * warning description, the available version and release date bound from the view model, and an
 * install button that runs the view model's Install command. SetControlProperties writes the fixed
 * texts into the nib outlets, and InitializeBindings connects the live values and the button. The
 * layout matches the blocked dialog, but here the header and description are fixed localized
 * strings rather than bound values.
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
    [Register("FirmwareUpdateReadyToInstallController")]
    public class FirmwareUpdateReadyToInstallController : BaseVMNoNewViewController<FirmwareUpdateReadyToInstallViewModel>
    {
        public FirmwareUpdateReadyToInstallController(NativeHandle handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public FirmwareUpdateReadyToInstallController(NSCoder coder) : base(coder)
        {
        }

        public FirmwareUpdateReadyToInstallController() : base("FirmwareUpdateReadyToInstall", NSBundle.MainBundle)
        {
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            View.WantsLayer = true;
        }

        protected override void SetControlProperties()
        {
            _headerLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallHeadLine);
            _headerLabel.Selectable = false;
            _headerLabel.StringValue = PrinterFirmwareUpdateLoc.UpdateReady;

            _releasDateLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallLabel);
            _releasDateLabel.Selectable = false;

            _versionLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallLabel);
            _versionLabel.Selectable = false;

            // Uses the image-button style with no image, so only the localized install text is
            // shown.
            _installButton.Style = DYMOButton.EDYMOButtonStyle.ImageButton;
            _installButton.ButtonImage = null;
            _installButton.Text = PrinterFirmwareUpdateLoc.Install;

            _descriptionLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallLabel);
            _descriptionLabel.Selectable = false;
            // The warning is a fixed localized string set once. It is not bound, so it never
            // changes while the view is open.
            _descriptionLabel.StringValue = PrinterFirmwareUpdateLoc.FirmwareInstallWarning;
        }

        protected override void InitializeBindings()
        {
            // AvailableVersion flows one way into the version label, with each update delivered on
            // the main thread.
            Bindings.Add(Binding<string>.Create()
                .FromSource(ViewModel, nameof(FirmwareUpdateReadyToInstallViewModel.AvailableVersion))
                .ToDestination(_versionLabel, nameof(_versionLabel.StringValue))
                .OneWay()
                .OnMainThread()
                .Bind());

            Bindings.Add(Binding<string>.Create()
                .FromSource(ViewModel, nameof(FirmwareUpdateReadyToInstallViewModel.AvailableReleaseDate))
                .ToDestination(_releasDateLabel, nameof(_releasDateLabel.StringValue))
                .OneWay()
                .OnMainThread()
                .Bind());

            // Pressing the install button runs the view model's Install command, which starts the
            // installation step.
            Bindings.Add(CommandBinding.Create()
                .WhenButtonPressed(_installButton)
                .Execute(ViewModel.Install)
                .Bind());
        }

        [Outlet]
        private NSTextField _descriptionLabel { get; set; }

        [Outlet]
        private NSTextField _headerLabel { get; set; }

        [Outlet]
        private DYMOButton _installButton { get; set; }

        [Outlet]
        private NSTextField _releasDateLabel { get; set; }

        [Outlet]
        private NSTextField _versionLabel { get; set; }

        /// <summary>
        /// Disposes and clears each of the five connected outlets, and ignores null ones so
        /// repeated calls are harmless.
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

            if (_installButton != null)
            {
                _installButton.Dispose();
                _installButton = null;
            }

            if (_descriptionLabel != null)
            {
                _descriptionLabel.Dispose();
                _descriptionLabel = null;
            }
        }
    }
}
