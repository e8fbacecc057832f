/*
 * Turns a menu item's Activated events into OnCommandInitiated, with the item as sender. The
 * Enabled flag passes straight through to the item. Unlike MenuItemStateNotification, this adapter
 * does not change the item's State.
 */
using AppKit;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using System;

namespace DYMO.Application.Mac.MVVM.Binding
{
	public class MenuItemClickedNotification : ICommandInitiatedWithEnabling
	{
		protected NSMenuItem MenuItem { get; set; }

		public MenuItemClickedNotification (NSMenuItem item)
		{
			MenuItem = item;
			MenuItem.Activated += MenuItemActivated;
		}

		private void MenuItemActivated(object sender, EventArgs e)
		{
			if (OnCommandInitiated != null)
			{
				OnCommandInitiated(MenuItem, EventArgs.Empty);
			}
		}
		#region ICommandInitiatedWithEnabling implementation

		public event EventHandler OnCommandInitiated;


		public bool Enabled
		{
			get 
			{
				return MenuItem.Enabled;
			}
			set 
			{
				// When the owning menu auto-enables its items, AppKit recomputes this flag itself.
				MenuItem.Enabled = value;
			}
		}
		#endregion

		#region IDisposable implementation

		public void Dispose()
		{
			if (MenuItem != null)
			{
				// Detaching here keeps later activations from reaching this object.
				MenuItem.Activated -= MenuItemActivated;
				MenuItem = null;
			}
		}
		#endregion
	}
}
