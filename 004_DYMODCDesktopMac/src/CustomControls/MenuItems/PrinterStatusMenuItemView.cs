/*
 * View for the printer-status menu item. It keeps the owning item and a callback, both set through
 * SetMenuItem, and runs the callback after the base class has handled a click.
 */
using System;
using AppKit;
using Foundation;
using CoreGraphics;
using DYMO.Application.Mac.Styles;

namespace DYMO.DCDesktop.Mac.CustomControls.MenuItems
{
	[Register("PrinterStatusMenuItemView")]
	public class PrinterStatusMenuItemView : BaseSelectableMenuItemView
	{
		private Action _callback;
		
		public PrinterStatusMenuItemView (ObjCRuntime.NativeHandle handle) : base (handle)
		{
		}

		[Export ("initWithFrame:")]
		public PrinterStatusMenuItemView(CGRect frameRect) : base(frameRect)
		{
		}

		public void SetMenuItem(NSMenuItem item, Action callback)
		{

			MenuItem = item;
			_callback = callback;
		}

		/// <summary>
		/// Supplies the detail colour the base class uses when the item is not selected.
		/// </summary>
		protected override NSColor NotSelectedColor
		{
			get { return UIColors.UIDetailColor; }
		}
	
		protected override void OnClick()
		{
			base.OnClick();
			_callback?.Invoke();
		}
	}
}
