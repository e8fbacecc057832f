/*
 * Menu of printer user guides. Assigning UserGuides adds one item per guide, and choosing an item
 * asks an IProcessHelper from the service locator to open that guide's URL.
 */
using AppKit;
using Foundation;
using System;
using System.Collections.Generic;
using DYMO.Application.AllPlatforms.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.DCDesktop.Misc;

namespace DYMO.DCDesktop.Mac.CustomControls.MenuItems
{
	[Register("UserGuidesMenu")]
	public class UserGuidesMenu : NSMenu
	{
		private IProcessHelper _processHelper;
		private IEnumerable<PrinterUserGuideWrapper> _userGuides;
		public IEnumerable<PrinterUserGuideWrapper> UserGuides
		{
			get { return _userGuides; }
			set
			{
				_userGuides = value;
				Initialize();
			}
		}

		public UserGuidesMenu (ObjCRuntime.NativeHandle handle) : base (handle)
		{
		}

		[Export ("initWithCoder:")]
		public UserGuidesMenu (NSCoder coder) : base (coder)
		{

		}

		private void Initialize()
		{
			// The helper is resolved again on each assignment, and the handlers below use it when
			// clicked.
			_processHelper = ServiceLocator.Instance.CreateTypeFromInterface<IProcessHelper>();
			// UserGuides must not be null when assigned, since the loop reads it directly.
			foreach (var ug in UserGuides)
			{
				NSMenuItem item = new NSMenuItem();
				item.Title = ug.Title;
				item.Activated += (object sender, EventArgs args) =>
				{
					_processHelper.StartProcess(ug.URL, false);
				};
				AddItem(item);
			}

		}



	}
}
