/*
 * Shows the failure step of a printer firmware update: an error headline, the version and release
 * date of the firmware that failed to download, and a button to retry. The controller gets its
 * layout from a nib and its data from a view model. Static text and styles are set in
 * SetControlProperties. InitializeBindings then pushes the view model's version and date strings
 * into the labels and routes the button to the view model's Retry command. Both steps read outlets
 * and ViewModel, so both must be set before either override runs.
 */
using AppKit;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.Helpers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.ViewModels.PrinterFirmwareUpdate;
using Foundation;
using ObjCRuntime;
namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs.PrinterFirmwareUpdate
{
    /// <summary>
    /// Registers the class with the Objective-C runtime under this name so a nib or storyboard can
    /// create it by that name.
    /// </summary>
    [Register("FirmwareUpdateDownloadFailedController")]
    public class FirmwareUpdateDownloadFailedController:BaseVMNoNewViewController<FirmwareUpdateDownloadFailedViewModel>
    {
        
        public FirmwareUpdateDownloadFailedController (NativeHandle handle) : base (handle)
        {
        }

        [Export ("initWithCoder:")]
        public FirmwareUpdateDownloadFailedController (NSCoder coder) : base (coder)
        {
        }

        /// <summary>
        /// Loads the nib named FirmwareUpdateDownloadFailed from the main bundle; the other two
        /// constructors serve native wrapping and archive decoding.
        /// </summary>
        public FirmwareUpdateDownloadFailedController():base("FirmwareUpdateDownloadFailed", NSBundle.MainBundle)
        {
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            // Makes the root view layer-backed once the base setup has loaded it.
            View.WantsLayer = true;
        }

        protected override void SetControlProperties()
        {
            _headerLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallErrorHeadLine);
            // Labels in this dialog are display-only, so selection is turned off to stop the text
            // being highlighted or copied.
            _headerLabel.Selectable = false;
            _headerLabel.StringValue = DYMO.DCDesktop.Resources.Localization.PrinterFirmwareUpdateLoc.DownloadFailed;

            _releasDateLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallLabel);
            _releasDateLabel.Selectable = false;

            _versionLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallLabel);
            _versionLabel.Selectable = false;

            _retryButton.Style = DYMO.DCDesktop.Mac.CustomControls.DYMOButton.EDYMOButtonStyle.ImageButton;
            // A null image leaves the image-style button showing only the retry text.
            _retryButton.ButtonImage = null;
            _retryButton.Text = DYMO.DCDesktop.Resources.Localization.PrinterFirmwareUpdateLoc.TryAgain;
        }

        protected override void InitializeBindings()
        {
            // One-way bindings only copy view model changes into the labels, never edits back;
            // OnMainThread keeps AppKit control updates on the main thread even when the view
            // model raises changes elsewhere.
            Bindings.Add(Binding<string>.Create().FromSource(ViewModel).For("AvailableVersion").ToDestination(_versionLabel).For("StringValue").OneWay().OnMainThread().Bind());
            Bindings.Add(Binding<string>.Create().FromSource(ViewModel).For("AvailableReleaseDate").ToDestination(_releasDateLabel).For("StringValue").OneWay().OnMainThread().Bind());

            // Dereferences ViewModel directly, so a null view model at this point throws instead
            // of leaving the button unbound.
            Bindings.Add(CommandBinding.Create().WhenButtonPressed(_retryButton).Execute(ViewModel.Retry).Bind());
        }

        #region Designer outlets
        [Outlet]
        private NSTextField _headerLabel { get; set; }

        [Outlet]
        private NSTextField _releasDateLabel { get; set; }

        [Outlet]
        private DYMO.DCDesktop.Mac.CustomControls.DYMOButton _retryButton { get; set; }

        [Outlet]
        private NSTextField _versionLabel { get; set; }
        #endregion


        /// <summary>
        /// Disposes each outlet's managed wrapper and nulls the property; the null checks make a
        /// second call, or a call with unconnected outlets, do nothing.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_headerLabel != null)
            {
                _headerLabel.Dispose ();
                _headerLabel = null;
            }
            if (_releasDateLabel != null)
            {
                _releasDateLabel.Dispose ();
                _releasDateLabel = null;
            }
            if (_retryButton != null)
            {
                _retryButton.Dispose ();
                _retryButton = null;
            }
            if (_versionLabel != null)
            {
                _versionLabel.Dispose ();
                _versionLabel = null;
            }
        }
        
    }
}
