/*
 * One-way binding converter that turns a bound BaseViewModel into its view controller through the
 * GetViewController helper. The reverse direction returns null.
 */
using System;
using AppKit;
using DYMO.Application.Mac.Helpers;

namespace DYMO.CrossPlatform.Common.MVVM.Binding.Converters
{
    public class ViewModelToNSControllerConverter : IValueConverter<NSViewController>
    {
        public Func<object, NSViewController> PropertyGetConverter
        {
            get
            {
                return obj =>
                {
                    BaseViewModel viewModel = obj as BaseViewModel;
                    // Null or non-view-model input gives a null controller rather than throwing.
                    if (viewModel == null) return null;

                    return viewModel.GetViewController();
                };
            }
        }

        public Func<NSViewController, object> PropertySetConverter
        {
            get
            {
                // The controller is discarded, so nothing is written back to the view model.
                return s =>
                {
                    return null;
                };
            }
        }
    }
}
