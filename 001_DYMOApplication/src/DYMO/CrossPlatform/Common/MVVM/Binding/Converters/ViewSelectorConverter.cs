using System;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.MultiBinding;

namespace DYMO.CrossPlatform.Common.MVVM.Binding.Converters
{
    /// <summary>
    /// Picks a view name: the ViewNames entry of the first source that is true, in source order,
    /// or DefaultViewName when none is.
    /// </summary>
    public class ViewSelectorConverter : MultiValueConverter<string>
    {
        public string[] ViewNames { get; set; }

        public string DefaultViewName { get; set; }

        protected override string Convert(object[] values)
        {
            int index = Array.FindIndex(values, IsTrue);
            return index >= 0 ? ViewNames[index] : DefaultViewName;
        }
    }
}
