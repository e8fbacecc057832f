/*
 * Asks the user to confirm disconnecting from a network. The question heading is a fixed localized
 * string. The view model's Title fills the network-name field and its Message fills the body, both
 * through one-way bindings raised on the main thread. The Yes and No buttons run the view model's
 * YesCommand and NoCommand. No other state is held; the controller only styles the views and wires
 * these four bindings.
 */
using AppKit;
using Foundation;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels.NetworkConfigureVMs;

namespace DYMO.DCDesktop.Mac.Storyboards.Dialogs.PrinterStatus
{
    [Register(nameof(DisconnectNetworkController))]
    public class DisconnectNetworkController : BaseVMNoNewViewController<DisconnectNetworkViewModel>
    {
        #region Constructors

        public DisconnectNetworkController(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public DisconnectNetworkController(Foundation.NSCoder coder) : base(coder)
        {
            Initialize();
        }

        /// <summary>
        /// Loads the dialog's views from the nib named "DiconnectNetwork" in the main bundle.
        /// </summary>
        public DisconnectNetworkController() : base("DiconnectNetwork", Foundation.NSBundle.MainBundle)
        {
            Initialize();
        }

        void Initialize()
        {
        }

        #endregion Constructors

        /// <summary>
        /// Styles the dialog. Only the heading receives text here; the network-name and body fields
        /// get theirs from the bindings.
        /// </summary>
        protected override void SetControlProperties()
        {
            this.View.WantsLayer = true;
            this.View.Layer.BackgroundColor = UIColors.UIMain.CGColor;

            _networkNameTextField.SetLabelStyle(NSTextFieldExtension.EStyles.Title, UIColors.UIMain, UIColors.TextColor);

            _questionTitleTextField.SetLabelStyle(NSTextFieldExtension.EStyles.Title, UIColors.UIMain, UIColors.TextColor);
            _questionTitleTextField.StringValue = PrinterStatusLoc.DisconnectNetworkTitle;

            _questionBodyTextField.SetLabelStyle(NSTextFieldExtension.EStyles.BodyTextBox, UIColors.UIMain, UIColors.TextColor);

            _noButton.Style = DYMOButton.EDYMOButtonStyle.Secondary;
            _noButton.Text = DialogLoc.No;

            _yesButton.Style = DYMOButton.EDYMOButtonStyle.Primary;
            _yesButton.Text = DialogLoc.Yes;
        }

        /// <summary>
        /// The text bindings marshal to the main thread, so view model changes raised on another
        /// thread still update the AppKit text fields there.
        /// </summary>
        protected override void InitializeBindings()
        {
            Bindings.Add(Binding<string>.Create()
                .FromSource(ViewModel, nameof(ViewModel.Title))
                .ToDestination(_networkNameTextField, nameof(_networkNameTextField.StringValue))
                .OneWay()
                .OnMainThread()
                .Bind());

            Bindings.Add(Binding<string>.Create()
                .FromSource(ViewModel, nameof(ViewModel.Message))
                .ToDestination(_questionBodyTextField, nameof(_questionBodyTextField.StringValue))
                .OneWay()
                .OnMainThread()
                .Bind());

            // Each button only runs its command; the answer is handled by the view model.
            Bindings.Add(CommandBinding.Create()
                .WhenButtonPressed(_noButton)
                .Execute(ViewModel.NoCommand)
                .Bind());

            Bindings.Add(CommandBinding.Create()
                .WhenButtonPressed(_yesButton)
                .Execute(ViewModel.YesCommand)
                .Bind());
        }

        [Outlet]
        private NSTextField _networkNameTextField { get; set; }

        [Outlet]
        private DYMOButton _noButton { get; set; }

        [Outlet]
        private NSTextField _questionBodyTextField { get; set; }

        [Outlet]
        private NSTextField _questionTitleTextField { get; set; }

        [Outlet]
        private DYMOButton _yesButton { get; set; }

        /// <summary>
        /// Disposes and clears each outlet that is still set.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (_networkNameTextField != null)
            {
                _networkNameTextField.Dispose();
                _networkNameTextField = null;
            }

            if (_questionTitleTextField != null)
            {
                _questionTitleTextField.Dispose();
                _questionTitleTextField = null;
            }

            if (_questionBodyTextField != null)
            {
                _questionBodyTextField.Dispose();
                _questionBodyTextField = null;
            }

            if (_noButton != null)
            {
                _noButton.Dispose();
                _noButton = null;
            }

            if (_yesButton != null)
            {
                _yesButton.Dispose();
                _yesButton = null;
            }
        }
    }
}
