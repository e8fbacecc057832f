/*
 * Shows the blocked state of the firmware update dialog, where the view model supplies the reason
 * for the block. Unlike the sibling dialogs, the header and description have no fixed text. Both
 * come from the view model through one-way bindings, together with the available version and
 * release date. An install button runs the view model's Install command. SetControlProperties only
 * styles the outlets, and InitializeBindings fills them, so an empty BlockReason leaves the header
 * blank.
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
using DYMO.Application.Mac.Styles;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs.PrinterFirmwareUpdate
{
    [Register("FirmwareUpdateInstallationBlockedController")]
    public class FirmwareUpdateInstallationBlockedController : BaseVMNoNewViewController<FirmwareUpdateInstallationBlockedViewModel>
    {
        public FirmwareUpdateInstallationBlockedController(NativeHandle handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public FirmwareUpdateInstallationBlockedController(NSCoder coder) : base(coder)
        {
        }

        public FirmwareUpdateInstallationBlockedController() : base("FirmwareUpdateInstallationBlocked", NSBundle.MainBundle)
        {
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            View.WantsLayer = true;
        }

        protected override void SetControlProperties()
        {
            // Sets the error style but no text, because the BlockReason binding supplies the
            // header.
            _headerLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallErrorHeadLine);
            _headerLabel.Selectable = false;

            _releasDateLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallLabel);
            _releasDateLabel.Selectable = false;

            _versionLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallLabel);
            _versionLabel.Selectable = false;

            _installButton.Style = DYMOButton.EDYMOButtonStyle.ImageButton;
            _installButton.ButtonImage = null;
            _installButton.Text = PrinterFirmwareUpdateLoc.Install;

            _descriptionLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallLabel);
            // Plain, non-selectable text is enough here because the bound description contains no
            // link. Compare the failed dialog, which must stay selectable for its link.
            _descriptionLabel.Selectable = false;
            _descriptionLabel.Editable = false;
        }

        protected override void InitializeBindings()
        {
            // BlockReason flows one way into the header on the main thread. Any later change in
            // the view model replaces the header text.
            Bindings.Add(Binding<string>.Create()
                .FromSource(ViewModel, nameof(FirmwareUpdateInstallationBlockedViewModel.BlockReason))
                .ToDestination(_headerLabel, nameof(_headerLabel.StringValue))
                .OneWay()
                .OnMainThread()
                .Bind());

            // Sets StringValue, not AttributedStringValue, so the reason description is shown as
            // plain text with the label's style.
            Bindings.Add(Binding<string>.Create()
                .FromSource(ViewModel, nameof(FirmwareUpdateInstallationBlockedViewModel.BlockReasonDescription))
                .ToDestination(_descriptionLabel, nameof(_descriptionLabel.StringValue))
                .OneWay()
                .OnMainThread()
                .Bind());

            Bindings.Add(Binding<string>.Create()
                .FromSource(ViewModel, nameof(FirmwareUpdateInstallationBlockedViewModel.AvailableVersion))
                .ToDestination(_versionLabel, nameof(_versionLabel.StringValue))
                .OneWay()
                .OnMainThread()
                .Bind());

            Bindings.Add(Binding<string>.Create()
                .FromSource(ViewModel, nameof(FirmwareUpdateInstallationBlockedViewModel.AvailableReleaseDate))
                .ToDestination(_releasDateLabel, nameof(_releasDateLabel.StringValue))
                .OneWay()
                .OnMainThread()
                .Bind());

            // Pressing the install button runs the view model's Install command. Whether the
            // install may proceed is left to the view model.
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
        /// Disposes and clears each of the five outlets if connected, and skips any that are null.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_headerLabel != null)
            {
                _headerLabel.Dispose();
                _headerLabel = null;
            }

            if (_installButton != null)
            {
                _installButton.Dispose();
                _installButton = null;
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

            if (_descriptionLabel != null)
            {
                _descriptionLabel.Dispose();
                _descriptionLabel = null;
            }
        }
    }
}
