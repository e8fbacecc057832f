/*
 * Maps each label object to its matching view model. As an extension on Type, it also tells
 * whether a view model type is the one that mapping would pick. Both switches test the interfaces
 * in the same order, so they agree only while the two lists are kept in step.
 */
using DYMO.DCDesktop.ViewModels;
using DYMO.LabelAPI.Interfaces;
using System;

namespace DYMO.DCDesktop.Factories
{
	public static class LabelObjectViewModelFactory
	{
        public static ILabelObjectViewModel<ILabelObject> Create(ILabelObject labelObj)
        {
            // The first matching case wins, so an object implementing several of these interfaces
            // gets the view model of the earliest one; reordering the cases changes the result for
            // such objects.
            switch (labelObj)
            {
                case IAddressObject o:
                    return new AddressLabelObjectViewModel(o);
                case ICounterObject o:
                    return new CounterLabelObjectViewModel(o);
                case ICircularTextObject o:
                    return new CircularTextLabelObjectViewModel(o);
                case IDateTimeObject o:
                    return new DateTimeLabelObjectViewModel(o);
                case ITextObject o:
                    return new TextLabelObjectViewModel(o);
                case IQRCodeObject o:
                    return new QRCodeLabelObjectViewModel(o);
                case IBarcodeObject o:
                    return new BarcodeLabelObjectViewModel(o);
                case IImageObject o:
                    return new ImageLabelObjectViewModel(o);
                case ILineObject o:
                    return new LineLabelObjectViewModel(o);
                case IShapeObject o:
                    return new ShapeLabelObjectViewModel(o);
                // Null maps to null, while a non-null object matching none of the interfaces
                // throws.
                case null:
                    return null;
                default:
                    throw new NotImplementedException();
            }
		}

        public static bool IsSameViewModelType(this Type viewModelType, ILabelObject labelObj)
        {
            // Compares types exactly, so a subclass of the expected view model counts as
            // different; a null object matches only a null type, so (null, null) gives true, and
            // an unknown object type throws.
            return labelObj switch
            {
                IAddressObject => viewModelType == typeof(AddressLabelObjectViewModel),
                ICounterObject => viewModelType == typeof(CounterLabelObjectViewModel),
                ICircularTextObject => viewModelType == typeof(CircularTextLabelObjectViewModel),
                IDateTimeObject => viewModelType == typeof(DateTimeLabelObjectViewModel),
                ITextObject => viewModelType == typeof(TextLabelObjectViewModel),
                IQRCodeObject => viewModelType == typeof(QRCodeLabelObjectViewModel),
                IBarcodeObject => viewModelType == typeof(BarcodeLabelObjectViewModel),
                IImageObject => viewModelType == typeof(ImageLabelObjectViewModel),
                ILineObject => viewModelType == typeof(LineLabelObjectViewModel),
                IShapeObject => viewModelType == typeof(ShapeLabelObjectViewModel),
                null => viewModelType == null,
                _ => throw new ArgumentOutOfRangeException(nameof(labelObj))
            };
        }
    }
}
