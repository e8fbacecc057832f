/*
 * Generic base for message-box view controllers driven by a BaseMessageBoxViewModel. Before the
 * view appears it makes its window transparent. When a ViewSwapController child is attached, it
 * shows the view controller built from the view model's Content. Every constructor ends by calling
 * the virtual Initialize hook.
 */
using AppKit;
using DYMO.Application.Mac.Helpers;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.ViewModels.Dialogs;

namespace DYMO.Application.Mac.ViewControllers
{
    public abstract class BaseMessageBoxViewController<T> : BaseVMNoNewViewController<T> where T : BaseMessageBoxViewModel
    {
        private ViewSwapController _swapController;

        public BaseMessageBoxViewController(string name, Foundation.NSBundle bundle) : base(name, bundle)
        {
            Initialize();
        }

        public BaseMessageBoxViewController(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        public BaseMessageBoxViewController(Foundation.NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public override void ViewWillAppear()
        {
            base.ViewWillAppear();
            // View.Window must already be set by the time ViewWillAppear runs, since the window is
            // used here without a null check.
            View.Window.MakeTransparent();
        }

        public override void AddChildViewController(NSViewController childViewController)
        {
            base.AddChildViewController(childViewController);

            // Other child types are added without further handling. If several swap controllers
            // are added, the field keeps only the last one.
            if (childViewController is ViewSwapController)
            {
                _swapController = (ViewSwapController) childViewController;
                // Content is read once, at the moment the child is attached.
                InitChildViewController();
            }
        }

        /// <summary>
        /// Runs after the base constructor but before a derived constructor's body, so fields a
        /// subclass assigns in its own constructor are still unset here.
        /// </summary>
        protected virtual void Initialize()
        {
        }

        private void InitChildViewController()
        {
            // A null Content leaves the swap controller's current view controller as it was.
            if (ViewModel.Content != null)
            {
                _swapController.CurrentViewController = ViewModel.Content.GetViewController();
            }
        }
    }
}
