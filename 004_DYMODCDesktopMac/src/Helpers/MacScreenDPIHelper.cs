using AppKit;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.Mac.Helpers
{
	/// <summary>
	/// The screen's resolution on the Mac: AppKit lays out in points, 72 to the inch, and the
	/// main screen's backing scale gives the pixels per point.
	/// </summary>
	[DYMOExport(typeof(IScreenDPIHelper), false)]
	public class MacScreenDPIHelper : IScreenDPIHelper
	{
		public float GetScreenDPI()
		{
			return 72f;
		}

		public float GetScreenScale()
		{
			return (float)(NSScreen.MainScreen?.BackingScaleFactor ?? 1);
		}
	}
}
