/*
 * Application delegate; its launch and terminate hooks are empty.
 */
using AppKit;
using Foundation;

namespace MacSupportTool
{
	[Register ("AppDelegate")]
	public class AppDelegate : NSApplicationDelegate
	{
		public AppDelegate()
		{
		}

		public override void DidFinishLaunching (NSNotification aNotification)
		{
		}

		public override void WillTerminate (NSNotification aNotification)
		{
		}

		/// <summary>
		/// Returning true quits the app once its last window closes, such as after the Close
		/// button.
		/// </summary>
		public override bool ApplicationShouldTerminateAfterLastWindowClosed (NSApplication sender) {
			return true;
		}
	}
}
