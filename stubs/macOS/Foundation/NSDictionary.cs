// Stand-in for the Apple platform's NSDictionary (see stubs/README.md): it keeps its values by key.
using System.Collections.Generic;

namespace Foundation
{
	public class NSDictionary : NSObject
	{
		internal readonly Dictionary<string, object> Values;

		public NSDictionary () : this (new Dictionary<string, object> ()) { }

		/// <summary>Keys and values in turn.</summary>
		public NSDictionary (object first, object second, params object [] args) : this ()
		{
			Values [first.ToString ()] = second;
			for (int i = 0; i + 1 < args.Length; i += 2)
				Values [args [i].ToString ()] = args [i + 1];
		}

		internal NSDictionary (Dictionary<string, object> values)
		{
			Values = values;
		}

		public object this [string key] => Values.TryGetValue (key, out var value) ? value : null;
	}
}
