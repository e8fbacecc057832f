using System.Linq;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.MultiBinding;

namespace DYMO.CrossPlatform.Common.MVVM.Binding.Converters
{
    /// <summary>
    /// False when every source is true, e.g. hidden unless all conditions hold.
    /// </summary>
    public class NotAndConverter : MultiValueConverter<bool>
    {
        protected override bool Convert(object[] values)
        {
            return !values.All(IsTrue);
        }
    }
}
