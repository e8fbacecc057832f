/*
 * Builds a toolbar pop-up button for changing an object's stacking order, with one text-only menu
 * entry per EObjectArrange value under a localized header. Selecting an entry stores its tag in
 * ObjectArrange and then raises ObjectArrangeChanged. ArrangeObjectButtonView supplies the visible
 * face, a fixed icon plus the inherited chevron, which are enabled and disabled together.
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
	[Register("ArrangeObjectButton")]
	public class ArrangeObjectButton : BasePopUpButton
	{
		public ArrangeObjectButton(NativeHandle handle) : base(handle)
		{
            LocalInitialize();
		}

		[Export("initWithCoder:")]
		public ArrangeObjectButton(NSCoder coder) : base(coder)
		{
            LocalInitialize();
		}

		private void LocalInitialize()
		{
			ToolTip = ActionBarLoc.ArrangeObjects;
			ButtonView = new ArrangeObjectButtonView(Frame);

			AddMenuItem(new StaticMenuHeaderItem(ActionBarLoc.Arrange));
			// Entries follow ascending enum order. A value with no case keeps an empty label.
			foreach (EObjectArrange value in Enum.GetValues(typeof(EObjectArrange)).OfType<EObjectArrange>())
			{
                string label = "";
                switch (value)
                {
                    case EObjectArrange.BringForward:
                        label = ActionBarLoc.BringForward;
						break;
                    case EObjectArrange.BringToFront:
                        label = ActionBarLoc.BringToFront;
						break;
                    case EObjectArrange.SendBackward:
                        label = ActionBarLoc.SendBackward;
						break;
                    case EObjectArrange.SendToBack:
                        label = ActionBarLoc.SendToBack;
						break;
				}

                // This uses HeaderMenuItem rather than the icon variant, so no image name is
                // needed and no divider is added.
                var menuItem = new HeaderMenuItem<EObjectArrange>(label, value);
                menuItem.Activated += MenuItemActivated;
                AddMenuItem(menuItem);
            }
		}

		private void MenuItemActivated(object sender, EventArgs e)
		{
			// Senders lacking an EObjectArrange tag return early, and no event is raised.
			var arrangeObjectMenuItem = sender as IDymoTagMenuItem<EObjectArrange>;
			if (arrangeObjectMenuItem is null)
			{
				return;
			}
			// The value is assigned before the event because the event passes EventArgs.Empty.
			// Subscribers read ObjectArrange instead.
			ObjectArrange = arrangeObjectMenuItem.DymoTag;
			ObjectArrangeChanged?.Invoke(this, EventArgs.Empty);
		}

		public EObjectArrange ObjectArrange
		{
			get;
			set;
		}

		public event EventHandler ObjectArrangeChanged;
	}

	public class ArrangeObjectButtonView : BaseChevronButtonView, ISupportsEnabled
	{
        public ArrangeObjectButtonView(CGRect frame) : base(frame)
        {
        }

		protected override void InitializeLayout()
		{
			base.InitializeLayout();

			ImageView = new NSImageView(new CGRect(new CGPoint(5, 15), new CGSize(20, 20)));
			ImageView.Image = NSImage.ImageNamed("arrange-objects");

			// This runs after ImageView exists, since the Enabled override writes to it. Both the
			// icon and the chevron start disabled.
			Enabled = false;

			AddSubview(ImageView);
		}

		public override bool Enabled
		{
			get => base.Enabled;
			set
			{
				base.Enabled = value;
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
