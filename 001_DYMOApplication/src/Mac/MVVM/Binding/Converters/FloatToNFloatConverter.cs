/*
 * Converts any object whose text form is a number to nfloat, and passes nfloat values back
 * unchanged.
 */
using CoreGraphics;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using System;

namespace DYMO.Application.Mac.MVVM.Binding.Converters
{
	public class FloatToNFloatConverter : IValueConverter<nfloat>
	{
		#region IValueConverter implementation

		public Func<object, nfloat> PropertyGetConverter
		{
			get
			{
				// Parses the object's ToString output; a null obj throws.
				return new Func<object, nfloat>((obj) => nfloat.Parse(obj.ToString()));
			}
		}

		public Func<nfloat, object> PropertySetConverter
		{
			get
			{
				return new Func<nfloat, object>((f) => f);
			}
		}
		#endregion
	}
}
