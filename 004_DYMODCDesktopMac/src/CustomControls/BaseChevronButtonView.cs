/*
 * Draws a borderless NSBox whose border and fill take the overridable BackgroundColor, transparent
 * by default, with a chevron image near its right edge. The constructor sets the frame, styles the
 * box and then calls the virtual InitializeLayout, where subclasses add their own subviews after
 * calling the base. PopupVisible swaps the chevron between down and up, and Enabled greys it out.
 */
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;

namespace DYMO.DCDesktop.Mac.CustomControls
{
	//view for the chevron button
	public class BaseChevronButtonView : NSBox, IViewSupportsChevron
	{
        private bool _enabled;

		public BaseChevronButtonView(CGRect frame)
		{
			Frame = frame;
			Initialize();
		}

		protected void Initialize()
		{
			BoxType = NSBoxType.NSBoxCustom;
			BorderType = NSBorderType.NoBorder;
			// BackgroundColor is virtual and is read during construction, so overrides must not
			// rely on subclass constructor state.
			BorderColor = BackgroundColor;
			FillColor = BackgroundColor;
			TitlePosition = NSTitlePosition.NoTitle;
			ContentViewMargins = new CGSize(0, 0);
			WantsLayer = true;

			InitializeLayout();
		}

		protected virtual void InitializeLayout()
		{
			ChevronView = new NSImageView(ChevronRect);
			ChevronView.Image = ChevronNoPopup;
			AddSubview(ChevronView);
		}

		/// <summary>
		/// The chevron is 10 by 10, 20 points in from the right edge and centred vertically. For
		/// example, a 60 by 50 frame gives an origin of 40,20.
		/// </summary>
		protected CGRect ChevronRect => new CGRect(new CGPoint((double)Frame.Width - 20, ((double)Frame.Height - 10) / 2), new CGSize(10, 10));
		
        protected virtual NSColor BackgroundColor => UIColors.Transparent;

		protected virtual NSImageView ChevronView { get; set; }
		protected virtual NSImage ChevronNoPopup
		{
			get
			{
				return NSImage.ImageNamed("chevron-down");
			}
		}
		protected virtual NSImage ChevronPopup
		{
			get
			{
				return NSImage.ImageNamed("chevron-up");
			}
		}

		public override void SetFrameSize(CGSize newSize)
		{
			base.SetFrameSize(newSize);
			// ChevronView is null until InitializeLayout runs, so a size change before then skips
			// repositioning.
			if (!(ChevronView is null))
			{
				ChevronView.Frame = ChevronRect;
			}
		}

		public bool PopupVisible
		{
			set
			{
				if(value)
				{
					ChevronView.Image = ChevronPopup;
				}
				else
				{
					ChevronView.Image = ChevronNoPopup;
				}
			}
		}

		public virtual bool Enabled {
			get => _enabled;
			set
			{
				_enabled = value;
				ChevronView.Enabled = Enabled;
			}
		}
	}
}
