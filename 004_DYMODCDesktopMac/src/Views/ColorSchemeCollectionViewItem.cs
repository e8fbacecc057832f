/*
 * Renders a color-scheme swatch for a collection view. Setting Wrapper fills the inner box with
 * the scheme's background color and colors the sample text with its foreground color. When the
 * scheme has a background image, the text is hidden and the image view is shown instead. A
 * background color that is not fully opaque is replaced by a checkerboard pattern. While the item
 * is selected, the outer box shows a colored border.
 */
using System;
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Helpers;
using DYMO.Application.Mac.Styles;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.DCDesktop.Mac.Styles;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.Views
{
    [Register("ColorSchemeCollectionViewItem")]
    public class ColorSchemeCollectionViewItem : NSCollectionViewItem
    {
        private ColorSchemeWrapper _wrapper;

        public override bool Selected
        {
            get => base.Selected;
            set
            {
                base.Selected = value;
                _mainBox.BorderColor = Selected ? UIColors.DYMOColor : UIColors.Transparent;
            }
        }

        public ColorSchemeWrapper Wrapper
        {
            get => _wrapper;
            set
            {
                _wrapper = value;
                UpdateViews();
            }
        }

        #region Constructors

        public ColorSchemeCollectionViewItem(NativeHandle handle) : base(handle)
        {
            Initialize();
        }
        [Export("initWithCoder:")]
        public ColorSchemeCollectionViewItem(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        private void Initialize()
        {
        }
        #endregion

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
            _mainBox.BorderColor = UIColors.Transparent;
            // Only the style and the default color are set here; the real foreground color arrives
            // later, in UpdateViews.
            _foregroundTextField.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine, UIColors.Transparent, UIColors.TextColor);
            _interiorBox.BorderColor = UIColors.UIDetailColor;
        }

        private void UpdateViews()
        {
            // Wrapper must be set and not null, and the outlets must already be connected, because
            // every line here dereferences them.
            _interiorBox.FillColor = Wrapper.BackgroundColor.TONSColor();
            _foregroundTextField.TextColor = Wrapper.ForegroundColor.TONSColor();

            // The text field and the image view are toggled as a pair, so exactly one of them is
            // visible after each update.
            if (!String.IsNullOrEmpty(Wrapper.BackgroundImage))
            {
                _foregroundTextField.Hidden = true;
                _backgroundImageView.Hidden = false;
            }
            else
            {
                _foregroundTextField.Hidden = false;
                _backgroundImageView.Hidden = true;
            }

            // Any alpha below 1 replaces the fill set above with the pattern. For example, A = 0.5
            // shows only the checkerboard, while A = 1.0 keeps the solid color. The translucent
            // color itself is therefore not drawn.
            if (Wrapper.BackgroundColor.A < 1.0f)
            {
                NSImage transparentImage = NSImage.ImageNamed("transparent-pattern");
                // The pattern image is resized to a 20 × 20 point tile before it is turned into a
                // fill color.
                transparentImage.Size = new CGSize(20, 20);
                _interiorBox.FillColor = NSColor.FromPatternImage(transparentImage);
            }
        }

        #region Outlets
        [Outlet]
        private NSImageView _backgroundImageView { get; set; }

        [Outlet]
        private NSTextField _foregroundTextField { get; set; }

        [Outlet]
        private NSBox _interiorBox { get; set; }

        [Outlet]
        private NSBox _mainBox { get; set; }

        private void ReleaseDesignerOutlets()
        {
            if (_foregroundTextField != null)
            {
                _foregroundTextField.Dispose();
                _foregroundTextField = null;
            }

            if (_interiorBox != null)
            {
                _interiorBox.Dispose();
                _interiorBox = null;
            }

            if (_mainBox != null)
            {
                _mainBox.Dispose();
                _mainBox = null;
            }

            if (_backgroundImageView != null)
            {
                _backgroundImageView.Dispose();
                _backgroundImageView = null;
            }
        }
        #endregion
    }
}
