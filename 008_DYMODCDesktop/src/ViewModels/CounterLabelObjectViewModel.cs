/*
 * Counter view model that only assigns the wrapped counter object; font and size handling come
 * from the text base class.
 */
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.ViewModels
{
    public class CounterLabelObjectViewModel : BaseTextLabelObjectViewModel<ICounterObject>
	{
		public CounterLabelObjectViewModel(ICounterObject labelObject)
		{
			this.LabelObject = labelObject;
		}
	}
}
