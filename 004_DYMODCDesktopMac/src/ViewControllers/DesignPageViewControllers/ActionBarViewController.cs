using DYMO.Application.Mac.ViewControllers;
using DYMO.DCDesktop.ViewModels;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers
{
    /// <summary>
    /// The action bar above the label design area, embedded by the "ActionBarSegue". Its view
    /// model comes from the label design region (see LabelDesignViewController).
    /// </summary>
    [Register("ActionBarViewController")]
    public class ActionBarViewController : BaseVMNoNewViewController<ActionBarViewModel>
    {
        public ActionBarViewController(NativeHandle handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public ActionBarViewController(NSCoder coder) : base(coder)
        {
        }

        /// <summary>
        /// The bar's scene has no outlets of its own to bind.
        /// </summary>
        protected override void InitializeBindings()
        {
        }
    }
}
