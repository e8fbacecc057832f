// Stand-in for the Apple platform's save and open panels (see README.md): with no one to browse,
// running a panel writes one line with its file types to standard output and takes the chosen path
// as the next line of standard input; an empty line or the end of input cancels.
using System;
using System.IO;
using Foundation;

namespace AppKit
{
	public class NSSavePanel : NSObject
	{
		public static NSSavePanel SavePanel => new NSSavePanel ();

		/// <summary>The extensions the panel accepts, without the dot; null accepts any file.</summary>
		public string [] AllowedFileTypes { get; set; }

		/// <summary>The chosen file, once the panel has run and was not cancelled.</summary>
		public NSUrl Url { get; private set; }

		/// <summary>1 (OK) when a path was given, else 0 (Cancel).</summary>
		public nint RunModal ()
		{
			Console.WriteLine ($"{(this is NSOpenPanel ? "open" : "save")} panel: {string.Join (", ", AllowedFileTypes ?? Array.Empty<string> ())}".TrimEnd ());
			var path = Console.In.ReadLine ();
			if (string.IsNullOrEmpty (path))
				return 0;
			path = Path.GetFullPath (path);
			// A save panel gives a name without an allowed extension the first one.
			if (!(this is NSOpenPanel) && AllowedFileTypes?.Length > 0 && Array.IndexOf (AllowedFileTypes, Path.GetExtension (path).TrimStart ('.')) < 0)
				path += "." + AllowedFileTypes [0];
			Url = new NSUrl (new Uri (path).AbsoluteUri);
			return 1;
		}
	}

	public class NSOpenPanel : NSSavePanel
	{
		public static NSOpenPanel OpenPanel => new NSOpenPanel ();
	}
}
