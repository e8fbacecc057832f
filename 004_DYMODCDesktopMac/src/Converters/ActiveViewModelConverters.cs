using DYMO.CrossPlatform.Common.MVVM;

namespace DYMO.DCDesktop.Mac.Converters
{
    /// <summary>
    /// Conversions between the active view model and the highlight of the button of one view
    /// model (the pane buttons of the main window).
    /// </summary>
    public static class ActiveViewModelConverters
    {
        /// <summary>
        /// True while the active view model is not this one.
        /// </summary>
        public static bool IsNotSameAs(this BaseViewModel viewModel, object activeViewModel)
        {
            return !ReferenceEquals(viewModel, activeViewModel);
        }

        /// <summary>
        /// The inverse of <see cref="IsNotSameAs"/>: this view model when its button is highlighted, else none.
        /// </summary>
        public static object ReverseConvertBack(this BaseViewModel viewModel, bool isNotSame)
        {
            return isNotSame ? null : viewModel;
        }
    }
}
