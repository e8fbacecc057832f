// Stand-in for the Apple platform's NSScreen (see stubs/README.md): one main screen, one pixel a point.
using System.Runtime.InteropServices;
using Foundation;

namespace AppKit
{
	public class NSScreen : NSObject
	{
		public static NSScreen MainScreen { get; } = new NSScreen ();

		public NFloat BackingScaleFactor => 1;
	}
}
