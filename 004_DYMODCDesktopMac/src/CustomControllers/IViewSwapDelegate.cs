using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.MVVM.Binding;

namespace DYMO.DCDesktop.Mac.CustomControllers
{
    /// <summary>
    /// What a <see cref="ViewSwapController"/> takes: the controllers to swap between, and the
    /// conversion between the view model shown and its controller, for the swap binding.
    /// </summary>
    public interface IViewSwapDelegate : IViewSwapLoader, IValueConverter<BasePropertyNotify>
    {
    }
}
