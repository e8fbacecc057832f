/*
 * Shows that a printer firmware update is available, with its version, its release date and a
 * Download button that carries a firmware icon. SetControlProperties sets the localized headline,
 * the label styles and the button. InitializeBindings binds the view model's version and date
 * strings one way into the labels and sends button presses to its Download command. This step
 * matches the download-failed screen but has a different headline and a different command.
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
    [Register("FirmwareUpdateHasUpdateController")]
    public class FirmwareUpdateHasUpdateController:BaseVMNoNewViewController<FirmwareUpdateHasUpdateViewModel>
    {
        public FirmwareUpdateHasUpdateController (NativeHandle handle) : base (handle)
        {
        }

        [Export ("initWithCoder:")]
        public FirmwareUpdateHasUpdateController (NSCoder coder) : base (coder)
        {
        }

        /// <summary>
        /// Loads the nib named FirmwareUpdateHasUpdate from the main bundle.
        /// </summary>
        public FirmwareUpdateHasUpdateController():base("FirmwareUpdateHasUpdate", NSBundle.MainBundle)
        {
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            // Turns on layer backing for the root view after the base ViewDidLoad.
            View.WantsLayer = true;
        }

        protected override void SetControlProperties()
        {
            _headerLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallHeadLine);
            _headerLabel.Selectable = false;
            _headerLabel.StringValue = DYMO.DCDesktop.Resources.Localization.PrinterFirmwareUpdateLoc.UpdateAvailable;

            _releasDateLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallLabel);
            _releasDateLabel.Selectable = false;

            _versionLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallLabel);
            _versionLabel.Selectable = false;

            _downloadButton.Style = DYMO.DCDesktop.Mac.CustomControls.DYMOButton.EDYMOButtonStyle.ImageButton;
            // Loads the image named firmware-icon from the app's resources; ImageNamed returns
            // null if no such image exists, which would leave a text-only button.
            _downloadButton.ButtonImage = NSImage.ImageNamed(@"firmware-icon");
            _downloadButton.Text = DYMO.DCDesktop.Resources.Localization.PrinterFirmwareUpdateLoc.Download;
        }

        protected override void InitializeBindings()
        {
            // Version and date come only from the view model and update on the main thread
            // whenever it raises a change.
            Bindings.Add(Binding<string>.Create().FromSource(ViewModel).For("AvailableVersion").ToDestination(_versionLabel).For("StringValue").OneWay().OnMainThread().Bind());
            Bindings.Add(Binding<string>.Create().FromSource(ViewModel).For("AvailableReleaseDate").ToDestination(_releasDateLabel).For("StringValue").OneWay().OnMainThread().Bind());

            // Binds the button to the view model's Download command, so the view model decides
            // what happens next.
            Bindings.Add(CommandBinding.Create().WhenButtonPressed(_downloadButton).Execute(ViewModel.Download).Bind());
        }

        #region Designer outlets
        [Outlet]
        private DYMO.DCDesktop.Mac.CustomControls.DYMOButton _downloadButton { get; set; }

        [Outlet]
        private NSTextField _headerLabel { get; set; }

        [Outlet]
        private NSTextField _releasDateLabel { get; set; }

        [Outlet]
        private NSTextField _versionLabel { get; set; }
        #endregion

        /// <summary>
        /// Disposes and nulls each connected outlet, in a different order from their declarations;
        /// the order has no effect because each outlet is released on its own.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_headerLabel != null)
            {
                _headerLabel.Dispose ();
                _headerLabel = null;
            }
            if (_versionLabel != null)
            {
                _versionLabel.Dispose ();
                _versionLabel = null;
            }
            if (_releasDateLabel != null)
            {
                _releasDateLabel.Dispose ();
                _releasDateLabel = null;
            }
            if (_downloadButton != null)
            {
                _downloadButton.Dispose ();
                _downloadButton = null;
            }
        }
    }
}
