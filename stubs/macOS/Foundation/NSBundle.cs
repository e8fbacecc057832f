// Stand-in for the Apple platform's NSBundle (see stubs/README.md): the main bundle is the
// application's assembly, and its Info.plist is the resource of that name embedded in it.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Foundation
{
	public class NSBundle : NSObject
	{
		static NSBundle _mainBundle;
		Dictionary<string, string> _info;

		NSBundle (Assembly assembly)
		{
			Assembly = assembly;
		}

		public static NSBundle MainBundle => _mainBundle ??= new NSBundle (Assembly.GetEntryAssembly ());

		internal Assembly Assembly { get; }

		/// <summary>Makes <paramref name="assembly"/> the application that the host runs.</summary>
		internal static void SetMainAssembly (Assembly assembly)
		{
			if (MainBundle.Assembly != assembly)
				_mainBundle = new NSBundle (assembly);
		}

		/// <summary>A string value of Info.plist, or null.</summary>
		internal string InfoValue (string key)
		{
			if (_info == null) {
				_info = new Dictionary<string, string> ();
				using var stream = Assembly?.GetManifestResourceStream ("Info.plist");
				if (stream != null) {
					var entries = XDocument.Load (stream).Root.Element ("dict").Elements ().ToList ();
					for (int i = 0; i + 1 < entries.Count; i += 2)
						if (entries [i].Name == "key")
							_info [entries [i].Value] = entries [i + 1].Value;
				}
			}
			return _info.TryGetValue (key, out var value) ? value : null;
		}
	}
}
