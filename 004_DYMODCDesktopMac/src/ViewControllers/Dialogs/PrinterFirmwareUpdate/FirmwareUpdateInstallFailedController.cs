/*
 * Shows the failed-install state of the printer firmware update dialog: an error header, the
 * version and release date from the view model, a description ending in a customer support link,
 * and a retry button. The nib connects the controls to the outlets. SetControlProperties styles
 * them and sets the fixed texts, and InitializeBindings wires the live values and the button to
 * the view model. Both methods dereference the outlets, so they work only after the nib has
 * connected them.
 */
using System;
using AppKit;
using DYMO.DCDesktop.Mac.Helpers;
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
    /// <summary>
    /// Registers the class with the Objective-C runtime under this name, so the nib's custom class
    /// entry resolves to it.
    /// </summary>
    [Register("FirmwareUpdateInstallFailedController")]
    public class FirmwareUpdateInstallFailedController : BaseVMNoNewViewController<FirmwareUpdateInstallFailedViewModel>
    {
        public FirmwareUpdateInstallFailedController(NativeHandle handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public FirmwareUpdateInstallFailedController(NSCoder coder) : base(coder)
        {
        }

        /// <summary>
        /// Creates the controller in code and hands the base the nib name and the main bundle that
        /// the view comes from.
        /// </summary>
        public FirmwareUpdateInstallFailedController() : base("FirmwareUpdateInstallFailed", NSBundle.MainBundle)
        {
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            // Makes the root view layer-backed after the base has finished loading it.
            View.WantsLayer = true;
        }

        protected override void SetControlProperties()
        {
            _headerLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallErrorHeadLine);
            _headerLabel.Selectable = false;
            _headerLabel.StringValue = PrinterFirmwareUpdateLoc.UpdateFailed;

            _releasDateLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallLabel);
            _releasDateLabel.Selectable = false;

            _versionLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallLabel);
            _versionLabel.Selectable = false;

            _retryButton.Style = DYMOButton.EDYMOButtonStyle.ImageButton;
            // Keeps the image-button style but assigns no image, so the button carries only the
            // localized retry text.
            _retryButton.ButtonImage = null;
            _retryButton.Text = PrinterFirmwareUpdateLoc.TryAgain;

            _descriptionLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallLabel);
            // An NSTextField follows link attributes only when it is selectable and allows editing
            // text attributes. Editable stays false so the user still cannot change the text.
            _descriptionLabel.AllowsEditingTextAttributes = true;
            _descriptionLabel.Selectable = true;
            _descriptionLabel.Editable = false;
            _descriptionLabel.AttributedStringValue = GetDescription();
        }

        protected override void InitializeBindings()
        {
            // Copies the view model property one way into the label's StringValue. The update runs
            // on the main thread because AppKit controls must only be touched there. The binding
            // is kept in Bindings.
            Bindings.Add(Binding<string>.Create()
                .FromSource(ViewModel, nameof(FirmwareUpdateInstallFailedViewModel.AvailableVersion))
                .ToDestination(_versionLabel, nameof(_versionLabel.StringValue))
                .OneWay()
                .OnMainThread()
                .Bind());

            Bindings.Add(Binding<string>.Create()
                .FromSource(ViewModel, nameof(FirmwareUpdateInstallFailedViewModel.AvailableReleaseDate))
                .ToDestination(_releasDateLabel, nameof(_releasDateLabel.StringValue))
                .OneWay()
                .OnMainThread()
                .Bind());

            // Pressing the retry button runs the view model's Retry command, so the retry logic
            // stays in the view model.
            Bindings.Add(CommandBinding.Create()
                .WhenButtonPressed(_retryButton)
                .Execute(ViewModel.Retry)
                .Bind());
        }

        /// <summary>
        /// Builds the localized failure text, then a line break, then the localized customer
        /// support text added as a link by the AppendLink extension. Each call returns a new
        /// string.
        /// </summary>
        private static NSMutableAttributedString GetDescription()
        {
            var description = new NSMutableAttributedString();
            description.Append(new NSAttributedString(PrinterFirmwareUpdateLoc.UpdateFailedDescription));
            description.Append(new NSAttributedString(System.Environment.NewLine));
            description.AppendLink(PrinterFirmwareUpdateLoc.CustomerSupport, "https://support.example/contactus");

            return description;
        }

        [Outlet]
        private NSTextField _descriptionLabel { get; set; }

        [Outlet]
        private NSTextField _headerLabel { get; set; }

        [Outlet]
        private NSTextField _releasDateLabel { get; set; }

        [Outlet]
        private DYMOButton _retryButton { get; set; }

        [Outlet]
        private NSTextField _versionLabel { get; set; }

        /// <summary>
        /// Disposes each outlet's native wrapper and clears the reference. The null checks skip
        /// outlets that were never connected or were already released, so a second call does
        /// nothing.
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

            if (_retryButton != null)
            {
                _retryButton.Dispose();
                _retryButton = null;
            }

            if (_descriptionLabel != null)
            {
                _descriptionLabel.Dispose();
                _descriptionLabel = null;
            }
        }
    }
}
