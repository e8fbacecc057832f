/*
 * Presents a three-button message box. Its title, message and button captions come from the view
 * model through one-way bindings, and its OK, No and Cancel buttons run the matching view model
 * commands. InitializeBindings styles the controls first and then creates the bindings, each of
 * which is added to Bindings.
 */
using AppKit;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.ViewModels.Dialogs;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs
{
    [Register(nameof(YesNoCancelMessageBoxViewController))]
    public partial class YesNoCancelMessageBoxViewController : BaseMessageBoxViewController<YesNoCancelViewModel>
    {
        private ViewSwapController _swapController;
        public YesNoCancelMessageBoxViewController()
            : base("YesNoCancelMessageView", NSBundle.MainBundle)
        { }

        public YesNoCancelMessageBoxViewController(NativeHandle handle) : base(handle) { }

        [Export("initWithCoder:")]
        public YesNoCancelMessageBoxViewController(NSCoder coder) : base(coder) { }

        protected override void InitializeBindings()
        {
            SetStyles();

            InitBindings();
        }

        private void SetStyles()
        {
            // Only Cancel gets the Secondary style. OK and No keep the button's default style.
            _backgroundBox.FillColor = UIColors.UIMain;

            _cancelButton.Style = DYMOButton.EDYMOButtonStyle.Secondary;

            _titleTextField.SetStyle(NSTextFieldExtension.EStyles.Title);
            _messageTextField.SetStyle(NSTextFieldExtension.EStyles.Body);
        }

        private void InitBindings()
        {
            // Destination properties are named by string, so "Text" and "StringValue" must match
            // real properties on the controls, since nothing checks them at compile time. OneWay
            // means values flow only from the view model to the controls.
            Bindings.Add(Binding<string>.Create().FromSource(ViewModel, nameof(ViewModel.OKText)).ToDestination(_okButton, "Text").OneWay().Bind());
            Bindings.Add(Binding<string>.Create().FromSource(ViewModel, nameof(ViewModel.NoText)).ToDestination(_noButton, "Text").OneWay().Bind());
            Bindings.Add(Binding<string>.Create().FromSource(ViewModel, nameof(ViewModel.CancelText)).ToDestination(_cancelButton, "Text").OneWay().Bind());
            Bindings.Add(Binding<string>.Create().FromSource(ViewModel, nameof(ViewModel.Title)).ToDestination(_titleTextField, "StringValue").OneWay().Bind());
            Bindings.Add(Binding<string>.Create().FromSource(ViewModel, nameof(ViewModel.Message)).ToDestination(_messageTextField, "StringValue").OneWay().Bind());


            // OK runs OKCommand, Cancel runs CancelCommand and No runs NoCommand, each bound with
            // When rather than WhenButtonPressed.
            Bindings.Add(CommandBinding.Create().When(_okButton).Execute(ViewModel.OKCommand).Bind());
            Bindings.Add(CommandBinding.Create().When(_cancelButton).Execute(ViewModel.CancelCommand).Bind());
            Bindings.Add(CommandBinding.Create().When(_noButton).Execute(ViewModel.NoCommand).Bind());
        }
    }
}
