/*
 * Builds a toolbar pop-up button for aligning objects to one another, reusing the EAlignToLabel
 * choices but with object-alignment icons. Setup is shared by both native constructors: it
 * installs an AlignToObjectButtonView, then adds a header and one icon item per value. A chosen
 * item's tag is written to LabelAlignment before LabelObjectAlignmentChanged fires. The button
 * view draws a fixed icon next to the inherited chevron and keeps both in the same enabled state.
 */
using System;
using System.Linq;
using AppKit;
using CoreGraphics;
using DYMO.DCDesktop.Mac.ViewModels;
using DYMO.DCDesktop.Resources.Localization;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
	[Register("AlignToObjectButton")]
	public class AlignToObjectButton : BasePopUpButton
	{
		public AlignToObjectButton(NativeHandle handle) : base(handle)
		{
            LocalInitialize();
		}

		[Export("initWithCoder:")]
		public AlignToObjectButton(NSCoder coder) : base(coder)
		{
            LocalInitialize();
        }

		private void LocalInitialize()
		{
			ToolTip = ActionBarLoc.AlignObjects;
			ButtonView = new AlignToObjectButtonView(Frame);

			AddMenuItem(new StaticMenuHeaderItem(ActionBarLoc.AlignObjects));
			// Since this uses the same enum as AlignToLabelButton, both menus list the same
			// choices in the same numeric order. An uncovered value gets empty text and an empty
			// image name.
			foreach (EAlignToLabel value in Enum.GetValues(typeof(EAlignToLabel)).OfType<EAlignToLabel>())
			{
                string label = "";
                string imageName = "";
                switch (value)
                {
                    case EAlignToLabel.Bottom:
                        label = ActionBarLoc.Bottom;
                        imageName = "align-object-bottom";
                        break;
                    case EAlignToLabel.Center:
                        label = ActionBarLoc.Center;
                        imageName = "align-object-center";
                        break;
                    case EAlignToLabel.Right:
                        label = ActionBarLoc.Right;
                        imageName = "align-object-right";
                        break;
                    case EAlignToLabel.Left:
                        label = ActionBarLoc.Left;
                        imageName = "align-object-left";
                        break;
                    case EAlignToLabel.Middle:
                        label = ActionBarLoc.Middle;
                        imageName = "align-object-middle";
                        break;
					case EAlignToLabel.Top:
                        label = ActionBarLoc.Top;
                        imageName = "align-object-top";
                        break;
                }

                var menuItem = new IconHeaderMenuItem<EAlignToLabel>(imageName, label, value);
				menuItem.Activated += MenuItemActivated;
				AddMenuItem(menuItem);
                // The divider is inserted right after the Right item and splits the list at that
                // point.
                if(value == EAlignToLabel.Right)
                {
                    AddMenuItem(new MenuDividerItem());
                }
            }
		}

		private void MenuItemActivated(object sender, EventArgs e)
		{
			var alignMenuItem = sender as IDymoTagMenuItem<EAlignToLabel>;
			// Activations from senders without an EAlignToLabel tag are ignored, and no event is
			// raised.
			if (alignMenuItem is null)
			{
				return;
			}
			// Handlers receive only EventArgs.Empty, so they must read LabelAlignment to learn
			// which option was picked.
			LabelAlignment = alignMenuItem.DymoTag;
			LabelObjectAlignmentChanged?.Invoke(this, EventArgs.Empty);
		}

		public EAlignToLabel LabelAlignment
		{
			get;
			set;
		}

		public event EventHandler LabelObjectAlignmentChanged;
	}

	public class AlignToObjectButtonView : BaseChevronButtonView, ISupportsEnabled
	{
		public AlignToObjectButtonView(CGRect frame) : base(frame)
		{

		}

		protected override void InitializeLayout()
		{
			base.InitializeLayout();

			// The icon has a fixed 20 by 20 frame at 5,15. Unlike the chevron, it is not
			// repositioned when the view is resized.
			ImageView = new NSImageView(new CGRect(new CGPoint(5, 15), new CGSize(20, 20)));
			ImageView.Image = NSImage.ImageNamed("align-object");

			// This must follow the ImageView assignment, because the override below dereferences
			// ImageView. The view starts disabled.
			Enabled = false;

			AddSubview(ImageView);
		}

		public override bool Enabled
		{
			get => base.Enabled;
			set
			{
				base.Enabled = value;
				// This mirrors the flag onto the icon after the base setter has already updated
				// the chevron.
				ImageView.Enabled = Enabled;
			}
		}

		private NSImageView ImageView
		{
			get;
			set;
		}
	}
}
