/*
 * Translates between a 24-hour flag and the matching time-format item in a list supplied at
 * construction.
 */
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.LabelAPI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DYMO.DCDesktop.Mac.Converters
{
    public class TimeFormatBoolConverter : IValueConverter<DateTimeFormatItem>
    {
        public TimeFormatBoolConverter(IEnumerable<DateTimeFormatItem> items)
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
                    // Returns the first item whose Is24Hrs equals the flag, or null when none
                    // matches. When several items share a value, only the first is ever selected.
                    return _items.FirstOrDefault(w => (bool) obj == w.Is24Hrs);
                };
            }
        }

        public Func<DateTimeFormatItem, object> PropertySetConverter
        {
            get
            {
                return (DateTimeFormatItem dtf) =>
                {
                    // A null item throws here.
                    return dtf.Is24Hrs;
                };
            }
        }
    }
}
