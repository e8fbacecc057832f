/*
 * Shows a dialog for a detected custom consumable whose only wired control is a text field styled
 * as a link. The field's text and style are set once in SetControlProperties. A click on the field
 * runs the view model's OpenSupportCommand. Nothing is data-bound, so InitializeBindings stays
 * empty.
 */
using AppKit;
using DYMO.Application.Mac.ViewControllers;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using Foundation;
using ObjCRuntime;
namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs
{
    [Register("CustomConsumableDetectedViewController")]
    public partial class CustomConsumableDetectedViewController : BaseVMNoNewViewController<CustomConsumableDetectedViewModel>
    {
        #region Constructors

        // Called when created from unmanaged code
        public CustomConsumableDetectedViewController(NativeHandle handle)
            : base(handle)
        {
            Initialize();
        }

        // Called when created directly from a XIB file
        [Export("initWithCoder:")]
        public CustomConsumableDetectedViewController(NSCoder coder)
            : base(coder)
        {
            Initialize();
        }

        // Call to load from the XIB/NIB file
        public CustomConsumableDetectedViewController()
            : base("CustomConsumableDetected", NSBundle.MainBundle)
        {
            Initialize();
        }

        // Shared initialization code
        private void Initialize()
        {
        }

        #endregion

        protected override void SetControlProperties()
        {
            _linkTextField.StringValue = DesktopLoc.ContactSupport;
            // Styles the field as a headline and passes the transparent and DYMO colours, so the
            // plain label reads as a link.
            _linkTextField.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine, Application.Mac.Styles.UIColors.Transparent, Application.Mac.Styles.UIColors.DYMOColor);

            // A text field has no click action of its own, so a gesture recognizer turns clicks
            // into the command. The lambda reads ViewModel at click time and passes null because
            // the command takes no parameter.
            _linkTextField.AddGestureRecognizer(new NSClickGestureRecognizer(() => ViewModel.OpenSupportCommand.Execute(null)));
        }

        /// <summary>
        /// Left empty because the link text is a fixed localized string assigned in
        /// SetControlProperties, not a bound value.
        /// </summary>
        protected override void InitializeBindings()
        {
        }

        [Outlet]
        NSTextField _linkTextField { get; set; }

        /// <summary>
        /// The null check makes a second call harmless, because the first call disposes the outlet
        /// and then clears it.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (_linkTextField != null)
            {
                _linkTextField.Dispose();
                _linkTextField = null;
            }
        }
    }
}
