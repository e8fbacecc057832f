// Stand-in for the Apple platform's numbers and formatters (see stubs/README.md): a number keeps
// its value; a formatter with no rules of its own passes text through.
using System.Globalization;

namespace Foundation
{
	public class NSNumber : NSObject
	{
		readonly double _value;

		NSNumber (double value)
		{
			_value = value;
		}

		public static NSNumber FromDouble (double value) => new NSNumber (value);

		public static NSNumber FromFloat (float value) => new NSNumber (value);

		public static NSNumber FromInt32 (int value) => new NSNumber (value);

		public double DoubleValue => _value;

		public float FloatValue => (float) _value;

		public int Int32Value => (int) _value;

		public override bool Equals (object obj) => obj is NSNumber other && other._value == _value;

		public override int GetHashCode () => _value.GetHashCode ();

		public override string ToString () => _value.ToString (CultureInfo.InvariantCulture);
	}

	public class NSFormatter : NSObject
	{
		public virtual string StringFor (NSObject value) => value?.ToString ();

		public virtual bool GetObjectValue (out NSObject obj, string str, out NSString error)
		{
			obj = new NSString (str);
			error = null;
			return true;
		}

		public virtual bool IsPartialStringValid (string partialString, out string newString, out NSString error)
		{
			newString = null;
			error = null;
			return true;
		}
	}

	/// <summary>
	/// These settings are only stored: text passes through the base formatter unparsed and
	/// unchecked, while the platform's formatter turns text into numbers and enforces these limits.
	/// </summary>
	public class NSNumberFormatter : NSFormatter
	{
		public NSNumber Minimum { get; set; }

		public NSNumber Maximum { get; set; }

		public bool AllowsFloats { get; set; } = true;

		public nuint MaximumFractionDigits { get; set; }

		public nuint MinimumFractionDigits { get; set; }

		public NSLocale Locale { get; set; }
	}
}
