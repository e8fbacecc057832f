// Stand-in for the Apple platform's printer list and input sources (see stubs/README.md): this
// host has no system printers (the label printers come from the printer stand-in) and no keyboard
// input source.
using Foundation;

namespace AppKit
{
	public class NSPrinter : NSObject
	{
		public static string [] PrinterNames => new string [0];
	}

	public class NSTextInputContext : NSObject
	{
		/// <summary>No text is being typed here.</summary>
		public static NSTextInputContext CurrentInputContext => null;

		public string SelectedKeyboardInputSource { get; set; }
	}
}
