/*
 * Shows a printer firmware problem: an error headline, a description that ends with a clickable
 * customer-support link, and a Restore button. SetControlProperties styles the labels and builds
 * the description text with GetDescription. InitializeBindings has only one job: it sends button
 * presses to the view model's Restore command. No view model values are bound here, so the text
 * stays fixed after setup.
 */
using System;
using System.Linq;
using AppKit;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.Helpers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.Helpers;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.ViewModels.PrinterFirmwareUpdate;
using Foundation;
using ObjCRuntime;
namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs.PrinterFirmwareUpdate
{
    [Register("FirmwareUpdateHasFirmwareProblemController")]
    public class FirmwareUpdateHasFirmwareProblemController:BaseVMNoNewViewController<FirmwareUpdateHasFirmwareProblemViewModel>
    {
        public FirmwareUpdateHasFirmwareProblemController (NativeHandle handle) : base (handle)
        {
        }

        [Export ("initWithCoder:")]
        public FirmwareUpdateHasFirmwareProblemController (NSCoder coder) : base (coder)
        {
        }

        /// <summary>
        /// Loads the nib named FirmwareUpdateHasFirmwareProblem from the main bundle.
        /// </summary>
        public FirmwareUpdateHasFirmwareProblemController():base("FirmwareUpdateHasFirmwareProblem", NSBundle.MainBundle)
        {
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            // Makes the root view layer-backed after the base load.
            View.WantsLayer = true;
        }

        protected override void SetControlProperties()
        {
            _headerLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallErrorHeadLine);
            _headerLabel.Selectable = false;
            _headerLabel.StringValue = DYMO.DCDesktop.Resources.Localization.PrinterFirmwareUpdateLoc.FirmwareProblem;

            _descriptionLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallLabel);
            // In AppKit an NSTextField only makes link attributes clickable when it is selectable
            // and allows editing text attributes; Editable false keeps it read-only. Changing
            // these three flags can make the link stop working or let users edit the text.
            _descriptionLabel.AllowsEditingTextAttributes=true;
            _descriptionLabel.Selectable = true;
            _descriptionLabel.Editable = false;
            // The attributed description is built once, when the controls are set up.
            _descriptionLabel.AttributedStringValue = GetDescription();

            _restoreButton.Style = DYMO.DCDesktop.Mac.CustomControls.DYMOButton.EDYMOButtonStyle.ImageButton;
            // A null image makes the image-style button show only its localized Restore text.
            _restoreButton.ButtonImage = null;
            _restoreButton.Text = DYMO.DCDesktop.Resources.Localization.PrinterFirmwareUpdateLoc.Restore;

        }

        protected override void InitializeBindings()
        {
            // The only binding: pressing Restore runs the view model's Restore command. Because
            // ViewModel is dereferenced here, it must already be set.
            Bindings.Add(CommandBinding.Create().WhenButtonPressed(_restoreButton).Execute(ViewModel.Restore).Bind());
        }

        /// <summary>
        /// Builds the description as the localized problem text, then a platform newline, then the
        /// localized customer-support label appended as a link through the helper, which puts the
        /// link on its own line.
        /// </summary>
        private static NSMutableAttributedString GetDescription()
        {
            var output = new NSMutableAttributedString();
			output.Append (new NSAttributedString (DYMO.DCDesktop.Resources.Localization.PrinterFirmwareUpdateLoc.FirmwareProblemDescription));
			output.Append (new NSAttributedString (Environment.NewLine));
			
            NSMutableAttributedStringHelper.AppendLink(output, DYMO.DCDesktop.Resources.Localization.PrinterFirmwareUpdateLoc.CustomerSupport, @"https://vendor.example/contactus");

            return output;
        }

        #region Designer outlets
        [Outlet]
        private NSTextField _descriptionLabel { get; set; }

        [Outlet]
        private NSTextField _headerLabel { get; set; }

        [Outlet]
        private DYMO.DCDesktop.Mac.CustomControls.DYMOButton _restoreButton { get; set; }

        [Outlet]
        private NSTextView _testView { get; set; }
        #endregion

        /// <summary>
        /// Disposes every outlet wrapper, including the text view outlet, and nulls each property;
        /// null checks make it harmless to call more than once.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_descriptionLabel != null)
            {
                _descriptionLabel.Dispose ();
                _descriptionLabel = null;
            }
            if (_headerLabel != null)
            {
                _headerLabel.Dispose ();
                _headerLabel = null;
            }
            if (_restoreButton != null)
            {
                _restoreButton.Dispose ();
                _restoreButton = null;
            }
            if (_testView != null)
            {
                _testView.Dispose ();
                _testView = null;
            }
        }
    }
}
