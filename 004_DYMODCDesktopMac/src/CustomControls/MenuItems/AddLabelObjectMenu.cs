/*
 * Builds a menu with one item per potential label object from the label object service, sorted by
 * ascending OrderIndex. Each item shows the object's name and icon, and clicking it runs the
 * add-label-object command with that object's type. DisableItems turns all of the items on or off
 * at once.
 */
using System.Linq;
using AppKit;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Commands;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls.MenuItems
{
	[Register("AddLabelObjectMenu")]
	public class AddLabelObjectMenu : NSMenu
	{
		#region Fields

		bool _disableItems;
		#endregion

		#region Properties

		/// <summary>
		/// Setting true disables the current items and setting false enables them. Only the items
		/// present at that moment are changed.
		/// </summary>
		public bool DisableItems
		{
			get { return _disableItems; }
			set
			{
				_disableItems = value;
				UpdateItemsState(!DisableItems);
			}
		}

		#endregion

		#region Constructiors

		public AddLabelObjectMenu(NativeHandle handle) : base(handle)
		{
			Initialize();
		}

		[Export("initWithCoder:")]
		public AddLabelObjectMenu(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Both constructors call this, so the menu is filled once, when it is created. Each
		/// handler captures its own cap, so every item passes its own LabelObjectType to the
		/// command.
		/// </summary>
		private void Initialize()
		{
			var capabilities = ServiceLocator.Instance.CreateServiceFromInterface<ILabelObjectService>().Value.PotentialLabelObjects;
			var orderedCapabilities = capabilities.OrderBy(c => c.OrderIndex);
			foreach (var cap in orderedCapabilities)
			{
				var item = new NSMenuItem();
				item.Title = cap.DisplayName;
				item.Image = NSImage.ImageNamed(cap.IconName);
				item.Activated += delegate
				{
					ApplicationCommands.Instance.AddLabelObjectCommand.Execute(cap.LabelObjectType);
				};
				AddItem(item);
			}
		}

		#endregion

		#region Public methods

		public void UpdateItemsState(bool state)
		{
			foreach (var item in Items)
				item.Enabled = state;
		}

		#endregion
	}
}
