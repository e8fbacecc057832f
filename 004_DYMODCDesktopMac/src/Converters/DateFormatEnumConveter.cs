/*
 * Translates between a date-format enum value and the matching entry in the item list supplied at
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.Mac.Converters
{
    public class DateFormatEnumConveter : IValueConverter<DateTimeFormatItem>
    {
        public DateFormatEnumConveter(IEnumerable<DateTimeFormatItem> items)
        {
            _items = items;
        }

        private IEnumerable<DateTimeFormatItem> _items;

        public Func<object, DateTimeFormatItem> PropertyGetConverter
        {
            get
            {
                return (object obj) =>
                {
                    // Returns the first item whose DateFormat equals the value, or null when none
                    // matches; the list is enumerated again on every read.
                    return _items.FirstOrDefault(f => (EDateFormat)obj == f.DateFormat);
                };
            }
        }

        public Func<DateTimeFormatItem, object> PropertySetConverter
        {
            get
            {
                return (DateTimeFormatItem obj) =>
                {
                    // A null item throws here.
                    return obj.DateFormat;
                };
            }
        }
    }
}
