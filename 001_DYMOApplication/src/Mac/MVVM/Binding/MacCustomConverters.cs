/*
 * Converts between bool and NSCellStateValue, and between string and NSString, in shapes that fit
 * converter delegates. Each conversion has two overloads. The object-parameter overload unboxes
 * its input and returns a typed value. The typed-parameter overload returns a boxed object.
 * Inverse variants negate the bool on the way in or out.
 */
using AppKit;
using Foundation;

namespace DYMO.Application.Mac.MVVM.Binding
{
	public static class MacCustomConverters
	{
		private static NSCellStateValue ConvertBoolToStateInternal(bool input)
		{
			return input ? NSCellStateValue.On : NSCellStateValue.Off;
		}

		public static object ConvertBoolToState(bool input)
		{
			return ConvertBoolToStateInternal(input);
		}

		public static NSCellStateValue ConvertBoolToState(object input)
		{
			// Throws InvalidCastException unless input is a boxed bool.
			return ConvertBoolToStateInternal((bool)input);
		}

		public static object ConvertBoolToStateInverse(bool input)
		{
			return ConvertBoolToStateInternal(!input);
		}

		public static NSCellStateValue ConvertBoolToStateInverse(object input)
		{
			return ConvertBoolToStateInternal(!(bool)input);
		}

		private static bool ConvertStateToBoolInternal(NSCellStateValue input)
		{
			// Mixed counts as false, so a round trip turns Mixed into false and then Off, and the
			// mixed state is lost.
			if (input == NSCellStateValue.Mixed || input == NSCellStateValue.Off)
			{
				return false;
			}
			return true;
		}

		private static bool ConvertStateToBoolInternalInverse(NSCellStateValue input)
		{
			return !ConvertStateToBoolInternal(input);
		}

		public static bool ConvertStateToBool(object input)
		{
			// The cast requires a boxed NSCellStateValue.
			return ConvertStateToBoolInternal((NSCellStateValue)input);
		}

		public static object ConvertStateToBool(NSCellStateValue input)
		{
			return ConvertStateToBoolInternal(input);
		}

		public static bool ConvertStateToBoolInverse(object input)
		{
			return ConvertStateToBoolInternalInverse((NSCellStateValue)input);
		}

		public static object ConvertStateToBoolInverse(NSCellStateValue input)
		{
			return ConvertStateToBoolInternalInverse(input);
		}


		public static string ConvertNSStringToString(object nsString)
		{
			// ToString on an NSString yields its text; a null input throws.
			return nsString.ToString();
		}

		public static object ConvertStringToNSString(string regularString)
		{
			return new NSString(regularString);
		}
	}
}
