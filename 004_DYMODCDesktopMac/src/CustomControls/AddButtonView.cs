/*
 * Builds the fixed content drawn inside the add button: an icon, the localized "Add" text, a down
 * chevron and a tooltip. Every subview is placed at an absolute frame and nothing sets
 * autoresizing.
 */
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using Foundation;

namespace DYMO.DCDesktop.Mac.CustomControls {
    public class AddButtonView : NSView {

        public AddButtonView() {
            Initialize();
        }

        void Initialize() {
            WantsLayer = true;
            InitializeLayout();
        }

        private NSColor BackgroundColor {
            get { return UIColors.Transparent; }
        }

        private void InitializeLayout() {

            // Frames span x 10–30 for the icon, 37–84 for the text and 87–97 for the chevron, so
            // the pieces do not overlap.
            NSImageView icon = new NSImageView(new CGRect(new CGPoint(10, 15), new CGSize(20, 20)));
            icon.Image = NSImage.ImageNamed("AddButtonIcon");
            this.AddSubview(icon);

            NSImageView chevron = new NSImageView(new CGRect(new CGPoint(87, 20), new CGSize(10, 10)));
            chevron.Image = NSImage.ImageNamed("chevron-down");
            this.AddSubview(chevron);

            NSTextField placeholder = new NSTextField(new CGRect(new CGPoint(37, 13), new CGSize(47, 20)));
            // The transparent background lets the button behind show through the text.
            placeholder.SetLabelStyle(NSTextFieldExtension.EStyles.Body, BackgroundColor, UIColors.TextColor);
            placeholder.StringValue = MainWindowLoc.Add;
            // The text field is 47 points wide, so longer localized strings are cut off with an
            // ellipsis.
            placeholder.LineBreakMode = NSLineBreakMode.TruncatingTail;
            // Pins the text field to the light Aqua appearance, so its colours do not follow the
            // system appearance.
            placeholder.Appearance = NSAppearance.GetAppearance(NSAppearance.NameAqua);
            this.AddSubview(placeholder);

            this.ToolTip = ActionBarLoc.AddObjects;
        }
    }
}
