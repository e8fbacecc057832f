/*
 * Replaces the shared thread helper on the Mac so that actions are run on the main thread,
 * dispatched through a throwaway NSObject.
 */
using System;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Common.Shared.Helpers;
using Foundation;

namespace DYMO.Application.Mac.Helpers
{
	[DYMOExport(typeof(IThreadHelper), true, Override = true)]
	public class MacThreadHelper : BaseThreadHelper
	{
		public override void InvokeOnMainThread(Action action)
		{
			new NSObject().InvokeOnMainThread(action);
		}
	}
}
