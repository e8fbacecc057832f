/*
 * Exposes the text fit mode as a bool: only Shrink reads as true, and writing false always stores
 * None, whatever mode was set before.
 */
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.LabelAPI;
using System;

namespace DYMO.DCDesktop.Converters
{
	public class FitModeToBoolConverter : IValueConverter<bool>
	{
		public Func<object, bool> PropertyGetConverter
		{
			get { return obj => (ETextFitMode)obj == ETextFitMode.Shrink; }
		}

		public Func<bool, object> PropertySetConverter
		{
			get { return b => b ? ETextFitMode.Shrink : ETextFitMode.None; }
		}
	}
}
