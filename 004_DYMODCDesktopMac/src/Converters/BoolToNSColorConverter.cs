/*
 * Selects one of two NSColor values from a boolean. A color converts back to true only when it
 * equals the configured true color; every other color, including the false color, gives false.
 */
using System;
using AppKit;
using DYMO.CrossPlatform.Common.MVVM.Binding;

namespace DYMO.DCDesktop.Mac.Converters
{
	public class BoolToNSColorConverter : IValueConverter<NSColor>
	{
		public BoolToNSColorConverter(NSColor trueColor, NSColor falseColor)
		{
			_trueColor = trueColor;
			_falseColor = falseColor;
		}

		private NSColor _trueColor = NSColor.Clear;
		private NSColor _falseColor = NSColor.Clear;

		public Func<object, NSColor> PropertyGetConverter
		{
			get
			{
				return (p) =>
				{
					return (bool)p == true ? _trueColor : _falseColor;
				};
			}
		}

		public Func<NSColor, object> PropertySetConverter
		{
			get
			{
				return (p) => { return (p == _trueColor) as object; };
			}
		}
	}
}
