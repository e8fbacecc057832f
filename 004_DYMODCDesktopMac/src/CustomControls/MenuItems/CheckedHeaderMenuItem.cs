/*
 * Menu item whose custom view shows a text header on the left and the inherited check image on the
 * right. The item's Checked property reads and writes the check state through that view.
 */
using AppKit;
using CoreGraphics;
using DYMO.DCDesktop.Mac.Styles;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls.MenuItems
{
	public class CheckedHeaderMenuItem<T> : BaseMenuItem<T>
	{
		public CheckedHeaderMenuItem(NativeHandle handle) : base(handle)
		{
		}

		public CheckedHeaderMenuItem(string header, T dymoTag = default(T)) : base(header, dymoTag)
		{
			DymoView = new CheckedHeaderMenuItemView(header, this);
		}

		public CheckedHeaderMenuItem(string header, CGRect frame, T dymoTag = default(T)) : base(header, dymoTag)
		{
			DymoView = new CheckedHeaderMenuItemView(header, this, frame);
		}

		/// <summary>
		/// Goes through View. When View is not a CheckedHeaderMenuItemView, the getter returns
		/// false and the setter does nothing.
		/// </summary>
		public bool Checked
		{
			get
			{
				var checkedView = View as CheckedHeaderMenuItemView;
				return checkedView != null && checkedView.Checked;
			}
			set
			{
				var checkedView = View as CheckedHeaderMenuItemView;
				if (checkedView != null)
					checkedView.Checked = value;
			}
		}
	}

	public class CheckedHeaderMenuItemView : BaseCheckedMenuItemView
	{
		/// <summary>
		/// Header is assigned before LayoutControls, because the layout copies it into the label.
		/// </summary>
		public CheckedHeaderMenuItemView(string header, NSMenuItem menuItem) : base(menuItem)
		{
			Header = header;
			LayoutControls();
		}

		public CheckedHeaderMenuItemView(string header, NSMenuItem menuItem, CGRect frame) : base(menuItem, frame)
		{
			Header = header;
			LayoutControls();
		}

		protected override void LayoutControls()
		{
			base.LayoutControls();

			// The label starts at x = 15 and is Width - 44 wide. It therefore ends at Width - 29,
			// which is where the check image begins.
			var labelX = Frame.Width - (2 * CheckPad + CheckSize);

			NSTextField headerLabel = new NSTextField(new CGRect(new CGPoint(CheckPad, 6), new CGSize(labelX, 18)));
			headerLabel.SetLabelStyle(Styles.NSTextFieldExtension.EStyles.Body, NotSelectedColor);
			headerLabel.StringValue = Header;
			AddSubview(headerLabel);
		}

		string Header { get; set; }
	}
}
