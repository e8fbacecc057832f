/*
 * Binds a boolean source to a Core Graphics color. The getter picks one of two colors fixed at
 * construction, and the setter maps a color back to true only when it equals the true color.
 */
using System;
using AppKit;
using CoreGraphics;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.DCDesktop.Mac.Helpers;

namespace DYMO.DCDesktop.Mac.Converters
{
	public class BoolToCGColorConverter : IValueConverter<CGColor>
	{
		public BoolToCGColorConverter(CGColor trueColor, CGColor falseColor)
		{
			_trueColor = trueColor;
			_falseColor = falseColor;
		}

		private CGColor _trueColor = NSColor.Clear.CGColor;
		private CGColor _falseColor = NSColor.Clear.CGColor;

		public Func<object, CGColor> PropertyGetConverter
		{
			get
			{
				return (p) =>
				{
					// A null or non-bool source throws on the unboxing cast.
					return (bool)p == true ? _trueColor : _falseColor;
				};
			}
		}

		public Func<CGColor, object> PropertySetConverter
		{
			get
			{
				return (p) => { return p == _trueColor ? true as object : false as object; };
			}
		}
	}
}
