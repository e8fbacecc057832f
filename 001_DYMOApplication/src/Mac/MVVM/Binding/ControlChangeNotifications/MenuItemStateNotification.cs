/*
 * Treats a menu item as a toggle. Each activation flips State between On and Off. It then raises
 * OnValueChanged with the item as sender, so listeners read the new state.
 */
using AppKit;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using System;

namespace DYMO.Application.Mac.MVVM.Binding.ControlChangeNotifications
{
	public class MenuItemStateNotification : IPropertyChangedNotification
	{
		protected NSMenuItem MenuItem { get; set; }

		public MenuItemStateNotification (NSMenuItem item)
		{
			MenuItem = item;
			MenuItem.Activated += MenuItemActivated;
		}

		private void MenuItemActivated(object sender, EventArgs e)
		{
			// Anything not On becomes On: Off gives On, and Mixed also gives On.
			MenuItem.State = MenuItem.State == NSCellStateValue.On ? NSCellStateValue.Off : NSCellStateValue.On;
			OnValueChanged?.Invoke(MenuItem, EventArgs.Empty);
		}
		#region IPropertyChangedNotification implementation

		public event EventHandler OnValueChanged;
		#endregion

		#region IDisposable implementation

		public void Dispose()
		{
			if (MenuItem != null)
			{
				MenuItem.Activated -= MenuItemActivated;
				MenuItem = null;
			}
		}
		#endregion
	}
}
