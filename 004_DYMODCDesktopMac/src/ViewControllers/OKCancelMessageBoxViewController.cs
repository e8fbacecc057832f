/*
 * Shows a message box with a title, a message, an OK button and a Cancel button.
 * InitializeBindings first applies colours and text styles, then binds the title, the message and
 * both button captions one way from the view model. The OK and Cancel buttons are bound to
 * OKCommand and CancelCommand. The constructors only pass through to the base message box
 * controller.
 */
using AppKit;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.Converters;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.Mac.Helpers;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.ViewModels.Dialogs;
using Foundation;
using ObjCRuntime;
using Binding = DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings.Binding<string>;

namespace DYMO.DCDesktop.Mac.ViewControllers
{
    [Register("OKCancelMessageBoxViewController")]
    public partial class OKCancelMessageBoxViewController : BaseMessageBoxViewController<OKCancelMessageBoxViewModel>
    {
        #region Private Fields

        ViewSwapController _swapController;

        #endregion

        #region Constructors
        /// <summary>
        /// Loads the layout from the "OKCancelMessageView" nib in the main bundle.
        /// </summary>
        public OKCancelMessageBoxViewController() : base("OKCancelMessageView", NSBundle.MainBundle)
        {
        }

        public OKCancelMessageBoxViewController(NativeHandle handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public OKCancelMessageBoxViewController(NSCoder coder) : base(coder)
        {
        }

        #endregion
        protected override void InitializeBindings()
        {
            // Styles are set before bindings, so the bound text lands on fields that are already
            // styled.
            SetStyles();
            InitBindings();
        }

        void SetStyles()
        {
            _backgroundBox.FillColor = UIColors.UIMain;
            // Only Cancel gets the Secondary style, and OK keeps the button's own default style,
            // which sets the two actions apart.
            _cancelButton.Style = CustomControls.DYMOButton.EDYMOButtonStyle.Secondary;

            _titleTextField.SetStyle(NSTextFieldExtension.EStyles.Title);
            _messageTextField.SetStyle(NSTextFieldExtension.EStyles.Body);
        }

        void InitBindings()
        {
            // All four text bindings are one way, so later changes to OKText, CancelText, Title or
            // Message update the controls. Title gets no null-to-empty converter here, unlike in
            // the single-button message box.
            Bindings.Add(Binding.Create().FromSource(ViewModel, "OKText")
                .ToDestination(_okButton, "Text").OneWay().Bind());
            Bindings.Add(Binding.Create().FromSource(ViewModel, "CancelText")
                .ToDestination(_cancelButton, "Text").OneWay().Bind());
            Bindings.Add(Binding.Create().FromSource(ViewModel, "Title")
                .ToDestination(_titleTextField, "StringValue").OneWay().Bind());
            Bindings.Add(Binding.Create().FromSource(ViewModel, "Message")
                .ToDestination(_messageTextField, "StringValue").OneWay().Bind());

            // A click on OK runs the view model's OKCommand, and the Cancel binding below does the
            // same for CancelCommand.
            Bindings.Add(CommandBinding.Create()
                .When(_okButton)
                .Execute(ViewModel.OKCommand)
                .Bind());

            Bindings.Add(CommandBinding.Create()
                .When(_cancelButton)
                .Execute(ViewModel.CancelCommand)
                .Bind());
        }

        [Outlet]
        NSBox _backgroundBox { get; set; }

        [Outlet]
        CustomControls.DYMOButton _cancelButton { get; set; }

        [Outlet]
        NSTextField _messageTextField { get; set; }

        [Outlet]
        CustomControls.DYMOButton _noButton { get; set; }

        [Outlet]
        CustomControls.DYMOButton _okButton { get; set; }

        [Outlet]
        NSTextField _titleTextField { get; set; }

        /// <summary>
        /// Disposes and sets to null all six outlets, including _noButton, which nothing above
        /// binds.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (_backgroundBox != null)
            {
                _backgroundBox.Dispose();
                _backgroundBox = null;
            }

            if (_cancelButton != null)
            {
                _cancelButton.Dispose();
                _cancelButton = null;
            }

            if (_messageTextField != null)
            {
                _messageTextField.Dispose();
                _messageTextField = null;
            }

            if (_okButton != null)
            {
                _okButton.Dispose();
                _okButton = null;
            }

            if (_titleTextField != null)
            {
                _titleTextField.Dispose();
                _titleTextField = null;
            }

            if (_noButton != null)
            {
                _noButton.Dispose();
                _noButton = null;
            }
        }
    }
}
