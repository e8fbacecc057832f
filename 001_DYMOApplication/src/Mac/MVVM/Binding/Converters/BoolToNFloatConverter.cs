/*
 * Maps a bool to one of two heights: true gives the expanded height, false the collapsed height.
 */
using System;
using CoreGraphics;
using DYMO.CrossPlatform.Common.MVVM.Binding;

namespace DYMO.Application.Mac.MVVM.Binding.Converters
{
	public class BoolToNFloatConverter : IValueConverter<nfloat> 
	{
		private nfloat _collapsedHeight;

		private nfloat _expandedHeight;

		public BoolToNFloatConverter (nfloat collapsedHeight, nfloat expandedHeight)
		{
			_collapsedHeight = collapsedHeight;
			_expandedHeight = expandedHeight;
		}
		#region IValueConverter implementation

		public Func<object, nfloat> PropertyGetConverter {
			get {
				// The cast throws if obj is not a boxed bool.
				return new Func<object, nfloat> ((obj) => (bool)obj ? _expandedHeight : _collapsedHeight);
			}
		}

		public Func<nfloat, object> PropertySetConverter {
			get {
				// Only an exact match with the expanded height gives true. Example: with collapsed
				// 0 and expanded 120, true maps to 120, and 120 maps back to true, but 60 gives
				// false.
				return new Func<nfloat, object> ((f) => f == _expandedHeight ? true : false);
			}
		}
		#endregion
	}
}
