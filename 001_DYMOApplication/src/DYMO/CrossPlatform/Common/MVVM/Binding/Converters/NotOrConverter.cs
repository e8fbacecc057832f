using System.Linq;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.MultiBinding;

namespace DYMO.CrossPlatform.Common.MVVM.Binding.Converters
{
    /// <summary>
    /// True when no source is true.
    /// </summary>
    public class NotOrConverter : MultiValueConverter<bool>
    {
        protected override bool Convert(object[] values)
        {
            return !values.Any(IsTrue);
        }
    }
}
