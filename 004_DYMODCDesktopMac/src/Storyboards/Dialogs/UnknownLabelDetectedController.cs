/*
 * Dialog whose only behaviour is making a link-style text field run the view model's
 * OpenSupportCommand when clicked; nothing is data-bound.
 */
using Foundation;
using AppKit;
using DYMO.Application.Mac.Styles;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.DCDesktop.ViewModels;

namespace DYMO.DCDesktop.Mac.Storyboards.Dialogs
{
    [Register(nameof(UnknownLabelDetectedController))]
    public class UnknownLabelDetectedController : BaseVMNoNewViewController<UnknownLabelDetectedViewModel>   
    {
        #region Constructors

        public UnknownLabelDetectedController(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public UnknownLabelDetectedController(Foundation.NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public UnknownLabelDetectedController() : base("UnknownLabelDetected", Foundation.NSBundle.MainBundle)
        {
            Initialize();
        }

        void Initialize()
        {
        }

        #endregion Constructors

        protected override void SetControlProperties()
        {
            // A click recognizer makes the label act as a link. The command receives null because
            // it gets no parameter from here.
            _linkTextField.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine, UIColors.Transparent, UIColors.DYMOColor);
            _linkTextField.AddGestureRecognizer(new NSClickGestureRecognizer(() =>
            {
                ViewModel.OpenSupportCommand.Execute(null);
            }));
        }

        /// <summary>
        /// Left empty because the dialog has no bindings.
        /// </summary>
        protected override void InitializeBindings()
        {

        }

        [Outlet]
        private NSTextField _linkTextField { get; set; }

        /// <summary>
        /// Disposes and clears the link outlet if it is still set.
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
