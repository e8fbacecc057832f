/*
 * Reports true only when a barcode error value equals BarcodeError.None; the reverse direction is
 * not supported.
 */
using System;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.Mac.Converters
{
    public class NoAnyBarcodeErrorsConverter : IValueConverter<bool>
    {
        public Func<object, bool> PropertyGetConverter
        {
            get
            {
                return (object obj) =>
                {
                    // A null source throws on the unboxing cast.
                    var result = (BarcodeError)obj;

                    return (result == BarcodeError.None);
                };
            }
        }

        public Func<bool, object> PropertySetConverter
        {
            get
            {
                // The exception is raised when the property is read, not when a function is
                // invoked.
                throw new NotSupportedException();
            }
        }
    }

   }
