// Stand-in for the Apple platform's printer list and input sources (see stubs/README.md): this
// host's printers are the printer stand-in's (those of the file that DYMO_PRINTERS_FILE names);
// there is no keyboard input source.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Foundation;

namespace AppKit
{
	public class NSPrinter : NSObject
	{
		/// <summary>The names of the printers that the printer stand-in's file lists.</summary>
		public static string [] PrinterNames
		{
			get {
				string path = Environment.GetEnvironmentVariable ("DYMO_PRINTERS_FILE");
				if (string.IsNullOrEmpty (path) || !File.Exists (path))
					return new string [0];
				using var file = JsonDocument.Parse (File.ReadAllText (path));
				return file.RootElement.GetProperty ("Printers").EnumerateArray ().Select (p => p.GetProperty ("Name").GetString ()).ToArray ();
			}
		}
	}

	public class NSTextInputContext : NSObject
	{
		/// <summary>No text is being typed here.</summary>
		public static NSTextInputContext CurrentInputContext => null;

		public string SelectedKeyboardInputSource { get; set; }
	}
}
