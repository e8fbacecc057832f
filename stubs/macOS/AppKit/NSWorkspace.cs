// Stand-in for the Apple platform's workspace (see README.md): this host has no system settings
// or applications to open a URL in, so opening one fails.
using Foundation;

namespace AppKit
{
	public class NSWorkspace : NSObject
	{
		public static NSWorkspace SharedWorkspace { get; } = new NSWorkspace ();

		public bool OpenUrl (NSUrl url) => false;
	}
}
