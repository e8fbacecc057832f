/*
 * Presents a label-info collection ordered by SizeForSort. Each read builds a new sorted
 * collection and leaves the source as it was; the reverse direction is not supported.
 */
using System;
using System.Linq;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.Mac.Converters
{
    public class MultiLabelInfoWrapperSortConverter : IValueConverter<EnumerableCollection<MultipleLabelInfoWrapper>>
    {
        public Func<object, EnumerableCollection<MultipleLabelInfoWrapper>> PropertyGetConverter
        {
            get
            {
                return (object obj) =>
                {
                    var collection = obj as EnumerableCollection<MultipleLabelInfoWrapper>;

                    // A null source, or one of another type, passes through as null.
                    if (collection != null)
                    {
                        // OrderBy is stable, so keys 3, 1, 3 become 1, 3, 3, with the two 3s kept
                        // in source order.
                        collection = new EnumerableCollection<MultipleLabelInfoWrapper>(collection.OrderBy(p => p.SizeForSort)) ;
                    }

                    return collection;
                };
            }
        }

        public Func<EnumerableCollection<MultipleLabelInfoWrapper>, object> PropertySetConverter
        {
            get
            {
                // Reading the property itself throws.
                throw new NotSupportedException();
            }
        }
    }
}
