/*
 * Declares the concrete combo boxes used by the Mac views, each a GenericComboBox fixed to one
 * item type and registered with the Objective-C runtime under its own name so that layouts can
 * refer to it. Every class repeats the same three constructors: from a frame, from a native
 * handle, and from a coder when it is loaded from a layout. Several classes override
 * ApplyStyleAfterRefreshCombobox to restore the mark on the selected item once the list has been
 * rebuilt. DYMOListsComboBox also turns reserved list IDs into a separator or a specially built
 * entry.
 */
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.LabelAPI;
using DYMO.AddressBook;
using DYMO.AddressBook.Models;
using System;
using DYMO.DCDesktop.ViewModels;
using DYMO.DCDesktop.Models;

namespace DYMO.DCDesktop.Mac.CustomControls
{
	[Foundation.Register("StringComboBox")]
	public class StringComboBox : GenericComboBox<string>
	{
		public StringComboBox(CGRect rect) : base(rect) { }

		/// <summary>
		/// The runtime calls the native-handle constructor when it wraps an existing native object.
		/// </summary>
		public StringComboBox(ObjCRuntime.NativeHandle handle) : base(handle) { }

		/// <summary>
		/// initWithCoder: is exported so that the control can be created when a storyboard or xib
		/// is unarchived.
		/// </summary>
		[Foundation.Export("initWithCoder:")]
		public StringComboBox(Foundation.NSCoder coder) : base(coder) { }
	}

	[Foundation.Register("DateFormatComboBox")]
	public class DateFormatComboBox : GenericComboBox<DateTimeFormatItem>
	{
		public DateFormatComboBox(CGRect rect) : base(rect) { }

		public DateFormatComboBox(ObjCRuntime.NativeHandle handle) : base(handle) { }

		[Foundation.Export("initWithCoder:")]
		public DateFormatComboBox(Foundation.NSCoder coder) : base(coder) { }
	}

	[Foundation.Register("TimeFormatComboBox")]
	public class TimeFormatComboBox : GenericComboBox<DateTimeFormatItem>
	{
		public TimeFormatComboBox(CGRect rect) : base(rect) { }

		public TimeFormatComboBox(ObjCRuntime.NativeHandle handle) : base(handle) { }

		[Foundation.Export("initWithCoder:")]
		public TimeFormatComboBox(Foundation.NSCoder coder) : base(coder) { }
	}

	/// <summary>
	/// One entry in the date or time format lists. Each constructor fills only one half: a date
	/// item leaves StringTimeFormat null and Is24Hrs false, and a time item leaves DateFormat at
	/// its default value.
	/// </summary>
	public class DateTimeFormatItem
	{
		public string StringDateFormat { get; set; }
		public string StringTimeFormat { get; set; }
		public EDateFormat DateFormat { get; set; }
		public bool Is24Hrs { get; set; }

		public DateTimeFormatItem(EDateFormat dateF, string dateStr)
		{
			this.DateFormat = dateF;
			this.StringDateFormat = dateStr;
		}

		public DateTimeFormatItem(bool is24hrs, string timeStr)
		{
			this.Is24Hrs = is24hrs;
			this.StringTimeFormat = timeStr;
		}
	}

	[Foundation.Register("ResolutionComboBox")]
	public class ResolutionComboBox : GenericComboBox<float>
	{
		public ResolutionComboBox(CGRect rect) : base(rect) { }

		public ResolutionComboBox(ObjCRuntime.NativeHandle handle) : base(handle) { }

		[Foundation.Export("initWithCoder:")]
		public ResolutionComboBox(Foundation.NSCoder coder) : base(coder) { }
	}

	[Foundation.Register("IPAddressingModeComboBox")]
	public class IPAddressingModeComboBox : GenericComboBox<Boolean>
	{
		public IPAddressingModeComboBox(CGRect rect) : base(rect) { }

		public IPAddressingModeComboBox(ObjCRuntime.NativeHandle handle) : base(handle) { }

		[Foundation.Export("initWithCoder:")]
		public IPAddressingModeComboBox(Foundation.NSCoder coder) : base(coder) { }
	}

	[Foundation.Register("AddressListComboBox")]
	public class AddressListComboBox : GenericComboBox<AddressList>
	{

		public AddressListComboBox(CGRect rect) : base(rect) { }

		public AddressListComboBox(ObjCRuntime.NativeHandle handle) : base(handle) { }

		[Foundation.Export("initWithCoder:")]
		public AddressListComboBox(Foundation.NSCoder coder) : base(coder) { }

		/// <summary>
		/// Once the menu has been rebuilt, the check mark is put back on the selected list; when
		/// nothing is selected, no item is marked.
		/// </summary>
		public override void ApplyStyleAfterRefreshCombobox()
		{
			if (SelectedItem != null)
				SetCurrentItemAsChecked(SelectedItem);
		}
	}

	[Foundation.Register("DYMOListsComboBox")]
	public class DYMOListsComboBox : GenericComboBox<AddressList>
	{

		public DYMOListsComboBox(CGRect rect) : base(rect) { }

		public DYMOListsComboBox(ObjCRuntime.NativeHandle handle) : base(handle) { }

		[Foundation.Export("initWithCoder:")]
		public DYMOListsComboBox(Foundation.NSCoder coder) : base(coder) { }

		/// <summary>
		/// A null item gives a null ID, which matches no case and so falls through to the base menu
		/// item, as every ordinary list does.
		/// </summary>
		protected override NSMenuItem GenerateMenuItem(AddressList item)
		{
			switch (item?.ID)
			{
				case (int)AddressListManager.AddressListID.Separator:
					return NSMenuItem.SeparatorItem;

				// The NoList entry is built here from its own view instead of through the base
				// method.
				case (int)AddressListManager.AddressListID.NoList:
					{
						var firstItem = GenerateViewFromItem(item);
						return new ComboMenuItem<AddressList>(firstItem, Frame, true, null);
					}

				default:
					return base.GenerateMenuItem(item);
			}
		}

		/// <summary>
		/// Only when nothing is selected, the button's displayed view is replaced with whatever
		/// GenerateViewFromItem produces for a null item.
		/// </summary>
		public override void ApplyStyleAfterRefreshCombobox()
		{
			if (SelectedItem == null)
				(ButtonView as ComboButtonView).SelectedItemView = GenerateViewFromItem(SelectedItem);
		}
	}

	[Foundation.Register("ContactsOrderByComboBox")]
	public class ContactsOrderByComboBox : GenericComboBox<OrderByAddressModel>
	{

		public ContactsOrderByComboBox(CGRect rect) : base(rect) { }

		public ContactsOrderByComboBox(ObjCRuntime.NativeHandle handle) : base(handle) { }

		[Foundation.Export("initWithCoder:")]
		public ContactsOrderByComboBox(Foundation.NSCoder coder) : base(coder) { }

		/// <summary>
		/// Restores the check mark on the current sort order after the menu is rebuilt.
		/// </summary>
		public override void ApplyStyleAfterRefreshCombobox()
		{
			if (SelectedItem != null)
				SetCurrentItemAsChecked(SelectedItem);
		}

	}

	[Foundation.Register("MappableColumnComboBox")]
	public class MappableColumnComboBox : GenericComboBox<DymoContactViewModel.MappableColumnItem>
	{

		public MappableColumnComboBox(CGRect rect) : base(rect) { }

		public MappableColumnComboBox(ObjCRuntime.NativeHandle handle) : base(handle) { }

		[Foundation.Export("initWithCoder:")]
		public MappableColumnComboBox(Foundation.NSCoder coder) : base(coder) { }

		/// <summary>
		/// Restores the check mark on the column currently mapped after the menu is rebuilt.
		/// </summary>
		public override void ApplyStyleAfterRefreshCombobox()
		{
			if (SelectedItem != null)
				SetCurrentItemAsChecked(SelectedItem);
		}
	}
}
