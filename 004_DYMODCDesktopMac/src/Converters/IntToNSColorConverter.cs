/*
 * Picks a color for an integer key from a lookup supplied at construction, falling back to a
 * default color.
 */
using System;
using System.Collections.Generic;
using AppKit;
using CoreGraphics;
using DYMO.CrossPlatform.Common.MVVM.Binding;

namespace DYMO.DCDesktop.Mac.Converters
{
    public class IntToNSColorConverter : IValueConverter<NSColor>
    {
        public IntToNSColorConverter(NSColor defaultColor, Dictionary<int, NSColor> colorsList)
        {
			_colors = colorsList;
            _defaultColor = defaultColor;
        }

		private Dictionary<int, NSColor> _colors;
		private NSColor _defaultColor;

		public Func<object, NSColor> PropertyGetConverter
		{
			get
			{
				return (object p) =>
				{
                    var intVal = 0;
                    // The value's text is parsed, so the string "3" finds key 3. A failed parse
                    // leaves 0, which then looks up key 0. A null source throws on ToString.
                    int.TryParse(p.ToString(), out intVal);
                    if (_colors.ContainsKey(intVal))
                    {
                        return _colors[intVal];
                    }
                    return _defaultColor;
				};
			}
		}

		public Func<NSColor, object> PropertySetConverter
		{
			get
			{
                // A color found among the lookup's values maps back to 0, and any other color maps
                // to 1.
                return (NSColor p) => { return !_colors.ContainsValue(p) ? 1 as object : 0 as object; };
			}
		}
	}
}
