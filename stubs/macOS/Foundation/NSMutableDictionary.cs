// Stand-in for the Apple platform's NSMutableDictionary (see README.md): a dictionary read from a
// property list keeps its string values by key.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Foundation
{
	public class NSMutableDictionary : NSObject
	{
		readonly Dictionary<string, NSObject> _values = new Dictionary<string, NSObject> ();

		public NSMutableDictionary (string path) : this (File.OpenRead (path))
		{
		}

		internal NSMutableDictionary (Stream plist)
		{
			using (plist) {
				var entries = XDocument.Load (plist).Root.Element ("dict").Elements ().ToList ();
				// Each value is stored as its element's text, so a number or date becomes a string
				// and a boolean an empty string, unlike the platform, which keeps the property
				// list's types.
				for (int i = 0; i + 1 < entries.Count; i += 2)
					if (entries [i].Name == "key")
						_values [entries [i].Value] = new NSString (entries [i + 1].Value);
			}
		}

		internal NSMutableDictionary () { }

		public NSObject this [string key] => _values.TryGetValue (key, out var value) ? value : null;
	}

	public class NSUrl : NSObject
	{
		public NSUrl (string urlString)
		{
			AbsoluteString = urlString;
		}

		public string AbsoluteString { get; }

		public string Path => new Uri (AbsoluteString).LocalPath;
	}
}
