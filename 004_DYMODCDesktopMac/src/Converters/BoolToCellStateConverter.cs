/*
 * Maps a boolean to a cell state and back, optionally inverted so that true shows as Off.
 */
using System;
using AppKit;
using DYMO.CrossPlatform.Common.MVVM.Binding;

namespace DYMO.DCDesktop.Mac.Converters
{
    public class BoolToCellStateConverter : IValueConverter<NSCellStateValue>
    {
		public BoolToCellStateConverter(bool invert = false)
		{
			_invert = invert;
		}


		private bool _invert = false;

		public Func<object, NSCellStateValue> PropertyGetConverter 
		{
			get 
			{ 
				return (object obj) => 
				{
					var value = (bool)obj;
					// With invert set, true becomes Off and false becomes On.
					value = (_invert) ? !value : value;

					return (value == false) ? NSCellStateValue.Off : NSCellStateValue.On;
				}; 
			}
		}

		public Func<NSCellStateValue, object> PropertySetConverter 
		{
			get 
			{ 
				return (NSCellStateValue state) => 
				{
					// Mixed, or any other state that is not On, reads back as false, or as true
					// when inverted.
					var value = (state == NSCellStateValue.On) ? true : false;
					return ((_invert) ? !value : value) as object;
				}; 
			}
		}
	}
}
