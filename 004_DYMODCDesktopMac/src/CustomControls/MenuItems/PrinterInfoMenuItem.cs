/*
 * Menu item built around a PrinterInfoViewModel. It passes the view model to the base constructor
 * and to a PrinterInfoMenuItemView. Its Checked property goes through that view.
 */
using AppKit;
using CoreGraphics;
using DYMO.DCDesktop.ViewModels.PrinterInfo;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls.MenuItems
{
	public class PrinterInfoMenuItem : BaseMenuItem<PrinterInfoViewModel>
	{
		public PrinterInfoMenuItem(NativeHandle handle) : base(handle)
		{
		}

		public PrinterInfoMenuItem(PrinterInfoViewModel printerInfo) : base(printerInfo)
		{
			DymoView = new PrinterInfoMenuItemView(printerInfo, this);
		}

		public PrinterInfoMenuItem(PrinterInfoViewModel printerInfo, CGRect frame) : base(printerInfo)
		{
			DymoView = new PrinterInfoMenuItemView(printerInfo, this, frame);
		}

		/// <summary>
		/// Casts View to BaseCheckedMenuItemView. If View is any other type, the getter returns
		/// false and the setter does nothing.
		/// </summary>
		public bool Checked
		{
			get
			{
				var checkedView = View as BaseCheckedMenuItemView;
				return checkedView != null && checkedView.Checked;
			}
			set
			{
				var checkedView = View as BaseCheckedMenuItemView;
				if (checkedView != null)
					checkedView.Checked = value;
			}
		}
	}
}
