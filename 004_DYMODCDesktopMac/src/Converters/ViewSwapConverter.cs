/*
 * Binds a view-model object to the NSViewController that shows it, passing both directions to an
 * IViewSwapDelegate given at construction. Reading sends the value, cast to BasePropertyNotify, to
 * the delegate's PropertySetConverter and casts the result to NSViewController. Writing returns
 * what the delegate's PropertyGetConverter gives for the controller.
 */
using AppKit;
using System;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.DCDesktop.Mac.CustomControllers;

namespace DYMO.DCDesktop.Mac.Converters
{
    public class ViewSwapConverter : IValueConverter<NSViewController>
    {
        private IViewSwapDelegate _del;
        public ViewSwapConverter(IViewSwapDelegate del)
        {
            _del = del;
        }

        #region IValueConverter implementation
        public Func<object, NSViewController> PropertyGetConverter
        {
            get
            {
                return new Func<object, NSViewController>(obj =>
                {
                    return _del.PropertySetConverter(obj as BasePropertyNotify) as NSViewController;
                });
            }
        }

        public Func<NSViewController, object> PropertySetConverter
        {
            get
            {
                return new Func<NSViewController, object>(vc =>
                {
                    return _del.PropertyGetConverter(vc);
                });
            }
        }
        #endregion
    }
}
