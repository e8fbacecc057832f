/*
 * Loads its view from the PopOver nib, with each of its three constructors calling an empty
 * Initialize.
 */
using Foundation;
using AppKit;
using DYMO.Application.Mac.Styles;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs
{
    [Register("PopOverController")]
    public partial class PopOverController : NSViewController
    {
        public PopOverController(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public PopOverController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public PopOverController() : base("PopOver", NSBundle.MainBundle)
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        public override void ViewWillAppear()
        {
            base.ViewWillAppear();
        }

		public override void ViewDidAppear()
		{
			base.ViewDidAppear();
			// This runs on every appearance, so the transparent background is applied again each
			// time the view is shown.
			View.Layer.BackgroundColor = UIColors.Transparent.CGColor;
		}
	}
}
