/*
 * Meets IWaitCursor on the Mac with methods that do nothing, so no cursor change is shown.
 */
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.Application.AllPlatforms.Interfaces;

namespace DYMO.Application.Mac.Helpers
{
	[DYMOExport(typeof(IWaitCursor))]
	public class WaitCursor : IWaitCursor
	{
		public void ShowWaitCursor()
		{
		}

		public void HiedeWaitCursor()
		{
		}
	}
}
