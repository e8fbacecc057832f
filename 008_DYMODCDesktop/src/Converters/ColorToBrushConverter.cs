/*
 * Mirrors the brush-to-color converter: it reads a bound DYMOColor as a new solid-color brush,
 * with null staying null, and writes a brush back as its color.
 */
using System;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.Converters
{
	public class ColorToBrushConverter : IValueConverter<IDYMOBrush>
	{
		public Func<object, IDYMOBrush> PropertyGetConverter
		{
			get { return obj => obj != null ? new DYMOSolidColorBrush(obj as DYMOColor) : null; }
		}

		public Func<IDYMOBrush, object> PropertySetConverter
		{
			get { return brush => (brush as DYMOSolidColorBrush).Color; }
		}
	}
}
