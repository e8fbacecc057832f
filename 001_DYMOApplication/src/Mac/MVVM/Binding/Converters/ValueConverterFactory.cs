/*
 * Builds a converter from a source and target type pair: bool to NSCellStateValue,
 * NSCellStateValue to bool, int to string, and string to NSString. Any other pair throws
 * NotImplementedException, including a known source with an unknown target, such as bool to
 * string. The result is cast with "as", so a T that does not match the converter built yields null
 * rather than an exception.
 */
using AppKit;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using System;

namespace DYMO.Application.Mac.MVVM.Binding.Converters
{
	public static class ValueConverterFactory<T>
	{
		public static IValueConverter<T> CreateValueConverter(Type sourceType, Type targetType)
		{
			object resultObject = null;

			if (sourceType == typeof(bool))
			{
				if (targetType == typeof(NSCellStateValue))
				{
					// Overload resolution picks ConvertStateToBool(object), returning bool, for
					// the getter. It picks ConvertBoolToState(bool), returning a boxed state, for
					// the setter.
					resultObject = new ValueConverter<bool>()
					{
						PropertyGetConverter = MacCustomConverters.ConvertStateToBool,
						PropertySetConverter = MacCustomConverters.ConvertBoolToState
					};
				}
            }
            else if (sourceType == typeof(NSCellStateValue))
            {
                if (targetType == typeof(bool))
                {
                    // The mirror of the bool case: the getter unboxes a bool into a state, and the
                    // setter boxes a state as bool.
                    resultObject = new ValueConverter<NSCellStateValue>()
                    {
                        PropertyGetConverter = MacCustomConverters.ConvertBoolToState,
                        PropertySetConverter = MacCustomConverters.ConvertStateToBool
                    };
                }
            } 
			else if (sourceType == typeof(int)) 
			{
				if (targetType == typeof(string)) 
				{
					resultObject = new ValueConverter<int>()
					{
						PropertyGetConverter = CustomConverters.ConvertFormattedStringToInt,
						PropertySetConverter = CustomConverters.ConvertIntToString
					};
				}
			} 
			else if (sourceType == typeof(string) && targetType == typeof(Foundation.NSString)) 
			{
				resultObject = new ValueConverter<string>()
				{
					PropertyGetConverter = MacCustomConverters.ConvertNSStringToString, // input to output
					PropertySetConverter = MacCustomConverters.ConvertStringToNSString  // output to input. the reverse function
				};
			} 
			if (resultObject == null)
			{
				throw new NotImplementedException();
			} 
			else 
			{
				// Example: asking for bool to NSCellStateValue with T as int builds a
				// ValueConverter<bool>, and this cast gives null.
				return resultObject as IValueConverter<T>;
			}
		}
	}
}
