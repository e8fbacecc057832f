/*
 * View controller for the print-region view, typed to PrintRegionViewModel. It adds no setup of
 * its own: the constructors call an empty Initialize, and no bindings are created.
 */
using Foundation;
using ObjCRuntime;
using DYMO.Application.Mac.ViewControllers;
using DYMO.DCDesktop.ViewModels;

namespace DYMO.DCDesktop.Mac.ViewControllers;

[Register("PrintRegionViewController")]
public class PrintRegionViewController : BaseVMViewController<PrintRegionViewModel>
{
    #region Constructors

    public PrintRegionViewController(NativeHandle handle) : base(handle)
    {
        this.Initialize();
    }

    [Export("initWithCoder:")]
    public PrintRegionViewController(NSCoder coder) : base(coder)
    {
        this.Initialize();
    }

    public PrintRegionViewController() : base("PrintRegionView", NSBundle.MainBundle)
    {
        this.Initialize();
    }

    void Initialize()
    {
    }
    #endregion

    #region BaseViewController overrides

    /// <summary>
    /// Overrides the base binding hook with an empty body, so the controller sets up no bindings.
    /// </summary>
    protected override void InitializeBindings()
    {
    }

    #endregion
}
