/*
 * Reads a bound solid-color brush as its DYMOColor, with null staying null, and writes a color
 * back wrapped in a new solid brush.
 */
using System;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.Converters
{
	public class BrushToColorConverter : IValueConverter<DYMOColor>
	{
		public Func<object, DYMOColor> PropertyGetConverter
		{
			get { return obj => obj != null ? (obj as DYMOSolidColorBrush).Color : null; }
		}

		public Func<DYMOColor, object> PropertySetConverter
		{
			get { return color => new DYMOSolidColorBrush(color); }
		}
	}
}
