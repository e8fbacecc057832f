/*
 * Shows a single-button message box. InitializeBindings styles the background and text fields,
 * then binds the OK caption, the title and the message one way from the view model. The OK button
 * is bound to OKCommand. The title goes through a converter so that a null title shows as empty
 * text.
 */
using AppKit;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.ViewModels.Dialogs;
using Foundation;
using ObjCRuntime;
using Binding = DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings.Binding<string>;

namespace DYMO.DCDesktop.Mac.ViewControllers
{
    [Register("OKMessageBoxViewController")]
    public partial class OKMessageBoxViewController : BaseMessageBoxViewController<OKMessageBoxViewModel>
    {
        /// <summary>
        /// Loads the layout from the "OKMessageView" nib in the main bundle.
        /// </summary>
        public OKMessageBoxViewController() : base("OKMessageView", NSBundle.MainBundle)
        {
        }

        public OKMessageBoxViewController(NativeHandle handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public OKMessageBoxViewController(NSCoder coder) : base(coder)
        {
        }

        protected override void InitializeBindings()
        {
            // Styles come before bindings, so the bound strings appear on fields that already
            // carry their Title and Body styles.
            SetStyles();
            InitBindings();
        }

        void SetStyles()
        {
            _backgroundBox.FillColor = UIColors.UIMain;
            _titleTextField.SetStyle(NSTextFieldExtension.EStyles.Title);
            _messageTextField.SetStyle(NSTextFieldExtension.EStyles.Body);
        }

        void InitBindings()
        {
            Bindings.Add(Binding.Create().FromSource(ViewModel, "OKText")
                .ToDestination(_okButton, "Text").OneWay().Bind());
            // NullToEmptyStringConverter turns a null Title into an empty string before it reaches
            // StringValue. Message has no converter.
            Bindings.Add(Binding.Create().FromSource(ViewModel, "Title")
                .ToDestination(_titleTextField, "StringValue").WithConverter(new NullToEmptyStringConverter()).OneWay().Bind());
            Bindings.Add(Binding.Create().FromSource(ViewModel, "Message")
                .ToDestination(_messageTextField, "StringValue").OneWay().Bind());

            // Clicking OK runs the view model's OKCommand. Closing the box is left to the command
            // or the base class.
            Bindings.Add(CommandBinding.Create()
                .When(_okButton)
                .Execute(ViewModel.OKCommand)
                .Bind());
        }

        [Outlet]
        NSBox _backgroundBox { get; set; }

        [Outlet]
        NSTextField _messageTextField { get; set; }

        [Outlet]
        DYMOButton _okButton { get; set; }

        [Outlet]
        NSTextField _titleTextField { get; set; }

        /// <summary>
        /// Disposes each of the four outlets and sets it to null, so the null checks make a
        /// repeated call harmless.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (_backgroundBox != null)
            {
                _backgroundBox.Dispose();
                _backgroundBox = null;
            }

            if (_titleTextField != null)
            {
                _titleTextField.Dispose();
                _titleTextField = null;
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
        }
    }
}
