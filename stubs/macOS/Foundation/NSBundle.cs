// Stand-in for the Apple platform's NSBundle (see stubs/README.md): the main bundle is the
// application's assembly, and its Info.plist is the resource of that name embedded in it.
using System.IO;
using System.Reflection;
using System.Xml.Linq;

namespace Foundation
{
	public class NSBundle : NSObject
	{
		static NSBundle _mainBundle;
		NSMutableDictionary _info;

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
				var plist = Assembly?.GetManifestResourceStream ("Info.plist");
				_info = plist != null ? new NSMutableDictionary (plist) : new NSMutableDictionary ();
			}
			return _info [key]?.ToString ();
		}

		/// <summary>
		/// Loading a nib fills the owner's outlets with plain controls, as its scene would, and the
		/// top-level object is a view holding them; a nib that the app embeds in plain form (its
		/// name with ".xib" added) gives its collection views' layouts.
		/// </summary>
		public bool LoadNibNamed (string nibName, NSObject owner, out NSArray topLevelObjects)
		{
			var view = new AppKit.NSView ();
			AppKit.Outlets.Fill (owner, view, Nib (nibName));
			owner?.AwakeFromNib ();
			topLevelObjects = new NSArray (view);
			return true;
		}

		/// <summary>The plain document of the nib that the app embeds under its name with ".xib" added, or null.</summary>
		internal XElement Nib (string nibName)
		{
			using var nib = Assembly?.GetManifestResourceStream (nibName + ".xib");
			return nib != null ? XDocument.Load (nib).Root : null;
		}

		/// <summary>The folder of the application's assembly, where its resources are copied.</summary>
		public string ResourcePath => Path.GetDirectoryName (Assembly.Location);
	}
}
