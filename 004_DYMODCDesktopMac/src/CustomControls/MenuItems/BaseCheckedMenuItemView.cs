/*
 * Base view for a selectable menu item that can show a check image at its right edge. The image
 * stays hidden until Checked is set to true.
 */
using AppKit;
using CoreGraphics;

namespace DYMO.DCDesktop.Mac.CustomControls.MenuItems
{
	public class BaseCheckedMenuItemView : BaseSelectableMenuItemView
	{
		#region Fields

		private bool _checked;
		#endregion

		#region Constructors

		public BaseCheckedMenuItemView(NSMenuItem menuItem) : base(menuItem)
		{
		}

		public BaseCheckedMenuItemView(NSMenuItem menuItem, CGRect frame) : base(menuItem, frame, false)
		{
		}
		#endregion

		#region Protected methods

		/// <summary>
		/// Places the image 15 points from the right edge and centres it vertically. For a 200x30
		/// frame, x = 200 - 44 = 156, the image spans 171 to 185, and y = 8. This must run before
		/// Checked is set, because the setter uses CheckView.
		/// </summary>
		protected virtual void LayoutControls()
		{
			var x = Frame.Width - (2 * CheckPad + CheckSize);
			var y = (Frame.Height - CheckSize) / 2;

			CheckView = new NSImageView(new CGRect(new CGPoint(CheckPad + x, y), new CGSize(CheckSize, CheckSize)));
			CheckView.Hidden = true;
			CheckView.Image = NSImage.ImageNamed("check");
			AddSubview(CheckView);
		}

		#endregion

		#region Properties

		public bool Checked
		{
			get { return _checked; }
			set
			{
				_checked = value;
				CheckView.Hidden = !Checked;
			}
		}
		protected double CheckPad { get { return 15; } }
		protected double CheckSize { get { return 14; } }
		protected NSImageView CheckView { get; set; }
		#endregion
	}
}
