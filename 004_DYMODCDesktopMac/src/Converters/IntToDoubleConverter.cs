/*
 * Exposes an int source as a double and truncates it back to an int.
 */
using System;
using DYMO.CrossPlatform.Common.MVVM.Binding;

namespace DYMO.DCDesktop.Mac.Converters
{
    public class IntToDoubleConverter : IValueConverter<double>
    {
		public Func<object, double> PropertyGetConverter
		{
			get
			{
				return (object p) =>
				{
					// Any non-int source, including null, reads as 0.
					return p is int ? (int)p : 0;
				};
			}
		}

		public Func<double, object> PropertySetConverter
		{
			get
			{
                // The cast drops the fraction toward zero, so 2.9 becomes 2.
                return (p) => { return (int)p as object; };
			}
		}
	}
}
