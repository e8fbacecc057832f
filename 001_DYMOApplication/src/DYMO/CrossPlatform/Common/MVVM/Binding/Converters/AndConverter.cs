using System.Linq;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.MultiBinding;

namespace DYMO.CrossPlatform.Common.MVVM.Binding.Converters
{
    /// <summary>
    /// True when every source is true.
    /// </summary>
    public class AndConverter : MultiValueConverter<bool>
    {
        protected override bool Convert(object[] values)
        {
            return values.All(IsTrue);
        }
    }
}
