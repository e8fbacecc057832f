/*
 * Builds a toolbar pop-up button whose menu offers one label-alignment choice per EAlignToLabel
 * value, each with its own icon and localized text. Both native constructors run the same setup,
 * which installs an AlignButtonView as the visible face and then fills the menu. Choosing an item
 * stores its tag in LabelAlignment and then raises LabelAlignmentChanged. AlignButtonView places a
 * fixed icon beside the chevron inherited from BaseChevronButtonView and greys both together.
 */
using System;
using System.Linq;
using AppKit;
using CoreGraphics;
using DYMO.CrossPlatform.Common;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Mac.ViewModels;
using DYMO.DCDesktop.Resources.Localization;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
	[Register("AlignToLabelButton")]
	public class AlignToLabelButton : BasePopUpButton
	{
		public AlignToLabelButton(NativeHandle handle) : base(handle)
		{
			LocalInitialize();
		}

		[Export("initWithCoder:")]
		public AlignToLabelButton(NSCoder coder) : base(coder)
		{
			LocalInitialize();
		}

		private void LocalInitialize()
		{
			ToolTip = ActionBarLoc.AlignToLabel;
			ButtonView = new AlignButtonView(Frame);

			AddMenuItem(new StaticMenuHeaderItem(ActionBarLoc.AlignObjectsToLabel));
			// Items appear in the order Enum.GetValues returns, which is ascending numeric order
			// of the enum values. A value with no case below keeps an empty label and an empty
			// image name.
			foreach (EAlignToLabel value in Enum.GetValues(typeof(EAlignToLabel)).OfType<EAlignToLabel>())
			{
                string label = "";
                string imageName = "";
                switch (value)
                {
                    case EAlignToLabel.Bottom:
                        label = ActionBarLoc.Bottom;
                        imageName = "align-label-bottom";
                        break;
                    case EAlignToLabel.Center:
                        label = ActionBarLoc.Center;
                        imageName = "align-label-center";
                        break;
                    case EAlignToLabel.Right:
                        label = ActionBarLoc.Right;
                        imageName = "align-label-right";
                        break;
                    case EAlignToLabel.Left:
                        label = ActionBarLoc.Left;
                        imageName = "align-label-left";
                        break;
                    case EAlignToLabel.Middle:
                        label = ActionBarLoc.Middle;
                        imageName = "align-label-middle";
                        break;
					case EAlignToLabel.Top:
                        label = ActionBarLoc.Top;
                        imageName = "align-label-top";
                        break;
                }

                var menuItem = new IconHeaderMenuItem<EAlignToLabel>(imageName, label, value);
				menuItem.Activated += MenuItemActivated;
				AddMenuItem(menuItem);
                // The divider sits after Right, so the menu splits into two groups wherever Right
                // falls in enum order.
                if(value == EAlignToLabel.Right)
                {
                    AddMenuItem(new MenuDividerItem());
                }
            }
		}

		private void MenuItemActivated(object sender, EventArgs e)
		{
			var alignMenuItem = sender as IDymoTagMenuItem<EAlignToLabel>;
			// Senders that carry no EAlignToLabel tag are dropped without touching LabelAlignment
			// or raising the event.
			if (alignMenuItem is null)
			{
				return;
			}
			// The event carries only EventArgs.Empty, so the value is stored first and handlers
			// read the choice from LabelAlignment.
			LabelAlignment = alignMenuItem.DymoTag;
			LabelAlignmentChanged?.Invoke(this, EventArgs.Empty);
		}

		public EAlignToLabel LabelAlignment
		{
			get;
			set;
		}

		public event EventHandler LabelAlignmentChanged;
	}

	public class AlignButtonView : BaseChevronButtonView, ISupportsEnabled
	{
		public AlignButtonView(CGRect frame) : base(frame)
		{

		}

		private NSImageView ImageView
		{
			get;
			set;
		}

		public override bool Enabled
		{
			get => base.Enabled;
			set
			{
				base.Enabled = value;
				// The base setter stores the flag and updates the chevron, and this line passes
				// the same state on to the icon.
				ImageView.Enabled = Enabled;
			}
		}

		protected override void InitializeLayout()
		{
			// Runs from the BaseChevronButtonView constructor before this class's constructor
			// body, and the base call creates the chevron first.
			base.InitializeLayout();

			ImageView = new NSImageView(new CGRect(new CGPoint(5, 15), new CGSize(20, 20)));
			ImageView.Image = NSImage.ImageNamed("align-to-label");

			// ImageView must already be assigned here because the Enabled override writes to it.
			// The button therefore starts with both the icon and the chevron disabled.
			Enabled = false;

			AddSubview(ImageView);
		}
	}
}
