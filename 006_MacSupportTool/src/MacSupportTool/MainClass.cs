/*
 * Entry point that initializes AppKit, forces the vibrant light appearance on macOS 10.14 or
 * later, then runs the app.
 */
using AppKit;
using Foundation;

namespace MacSupportTool
{
	static class MainClass
	{
		static void Main (string[] args)
		{
			NSApplication.Init ();
			var osVersion = new NSOperatingSystemVersion(10, 14, 0);
		     // Older systems keep the default appearance.
		     if (NSProcessInfo.ProcessInfo.IsOperatingSystemAtLeastVersion(osVersion))
		     {
		         NSApplication.SharedApplication.Appearance = NSAppearance.GetAppearance(NSAppearance.NameVibrantLight);
		     }
			NSApplication.Main (args);	
		}
	}
}
