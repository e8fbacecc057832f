// Stand-in for the Apple platform's NSString, NSError and NSCoder (see stubs/README.md): a string
// object keeps its text; nothing is archived.
using Contacts;

namespace Foundation
{
	public class NSString : NSObject, ICNKeyDescriptor
	{
		readonly string _value;

		public NSString (string str)
		{
			// A null string gives an empty one here, while the platform's constructor throws
			// ArgumentNullException.
			_value = str ?? string.Empty;
		}

		public static explicit operator string (NSString str) => str?._value;

		public static explicit operator NSString (string str) => new NSString (str);

		public override string ToString () => _value;

		public nint Length => _value.Length;

		public override bool Equals (object obj) => obj is NSString other && other._value == _value;

		public override int GetHashCode () => _value.GetHashCode ();
	}

	public class NSError : NSObject
	{
	}

	public class NSCoder : NSObject
	{
		internal readonly System.Collections.Generic.Dictionary<string, NSObject> Values = new System.Collections.Generic.Dictionary<string, NSObject> ();

		public void Encode (NSObject val, string key) => Values [key] = val;

		public NSObject DecodeObject (string key) => Values.TryGetValue (key, out var value) ? value : null;
	}
}
